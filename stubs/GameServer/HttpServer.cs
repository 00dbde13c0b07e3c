// Stand-in of the game's command server: the HTTP part. One table of routes keyed by the URL path
// (without the leading '/'); the command routes (Stack A, CommandRoutes) and the web routes (Stack B,
// WebRoutes, paths such as "liteapi/save_user_data") fill it. Requests are POSTs; a route added as
// such also takes a GET (with an empty body), where the client sends one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>What a route answers: status, content type and body.</summary>
	internal sealed class Reply
	{
		public int Status = 200;
		public string ContentType = "application/json; charset=utf-8";
		public byte[] Body = new byte[0];

		public static Reply Text(int status, string contentType, string text)
		{
			Reply reply = new Reply();
			reply.Status = status;
			reply.ContentType = contentType;
			reply.Body = Encoding.UTF8.GetBytes(text);
			return reply;
		}
	}

	/// <summary>Answers one request; body is the whole request body.</summary>
	internal delegate Reply Route(HttpListenerRequest request, byte[] body);

	internal sealed class HttpServer
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly Dictionary<string, Route> routes = new Dictionary<string, Route>(StringComparer.Ordinal);
		private readonly HashSet<string> getRoutes = new HashSet<string>(StringComparer.Ordinal);

		public HttpServer(int port)
		{
			Prefix = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Prefix);
		}

		public string Prefix { get; private set; }

		/// <summary>Routes are case-sensitive, as the client writes them.</summary>
		public void Add(string path, Route route, bool acceptGet = false)
		{
			routes[path] = route;
			if (acceptGet)
			{
				getRoutes.Add(path);
			}
		}

		public void Start()
		{
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			listener.Close();
		}

		private async Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				_ = Task.Run(() => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath.TrimStart('/');
			Reply reply;
			try
			{
				byte[] body;
				using (MemoryStream buffer = new MemoryStream())
				{
					request.InputStream.CopyTo(buffer);
					body = buffer.ToArray();
				}
				Route route;
				if (request.HttpMethod != "POST" && !(request.HttpMethod == "GET" && getRoutes.Contains(path)))
				{
					reply = Reply.Text(405, "text/plain", "POST only");
				}
				else if (!routes.TryGetValue(path, out route))
				{
					reply = Reply.Text(404, "text/plain", "unknown route " + path);
				}
				else
				{
					reply = route(request, body);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + path + ": " + e);
				reply = Reply.Text(500, "text/plain", e.Message);
			}
			try
			{
				HttpListenerResponse response = context.Response;
				response.StatusCode = reply.Status;
				response.ContentType = reply.ContentType;
				response.ContentLength64 = reply.Body.Length;
				response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
				response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
			{
				Console.Error.WriteLine("GameServer: " + path + ": reply not sent: " + e.Message);
			}
		}
	}
}
