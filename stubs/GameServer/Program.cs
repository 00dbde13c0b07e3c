// Stand-in of the game's servers (the real ones are not rebuilt): starts the HTTP program on
// 127.0.0.1 with the command routes and the web routes. Usage: GameServer [port] [path of
// Assets/Resources/json/protos.json]; the port defaults to the setting GAME_SERVER_PORT, then 8686;
// the schema to the copy next to the executable, then the repository's Assets folder found above it.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GameServer
{
	internal static class Program
	{
		private const int DefaultPort = 8686;
		private const string SchemaPath = "Assets/Resources/json/protos.json";

		private static int Main(string[] args)
		{
			int port = DefaultPort;
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			if (!string.IsNullOrEmpty(portText) && (!int.TryParse(portText, NumberStyles.None, CultureInfo.InvariantCulture, out port) || port < 1 || port > 65535))
			{
				Console.Error.WriteLine("GameServer: bad port '" + portText + "'");
				return 2;
			}
			string schema = args.Length > 1 ? args[1] : FindSchema();
			if (schema == null || !File.Exists(schema))
			{
				Console.Error.WriteLine("GameServer: no schema file " + (schema ?? SchemaPath));
				return 2;
			}

			HttpServer server = new HttpServer(port);
			Store store = new Store();
			CommandRoutes.Register(server, store, File.ReadAllText(schema));
			WebRoutes.Register(server, store);

			ManualResetEventSlim stop = new ManualResetEventSlim(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stop.Set();
			};
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();

			server.Start();
			Console.WriteLine("GameServer listening on " + server.Prefix + " (schema " + Path.GetFullPath(schema) + ")");
			stop.Wait();
			server.Stop();
			return 0;
		}

		/// <summary>The copy next to the executable, else the first Assets folder above it that holds one.</summary>
		private static string FindSchema()
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, SchemaPath);
				if (File.Exists(candidate))
				{
					return candidate;
				}
			}
			return null;
		}
	}
}
