// Stand-in of Unity's runtime services: Time (a fixed step a frame), Debug (to standard error), Application
// (a desktop player; persistentDataPath is the folder that the setting GAME_DATA_DIR names) and Screen.
using System;
using System.IO;

namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime { get; private set; }

		public static float time { get; private set; }

		internal static void Advance(float step)
		{
			deltaTime = step;
			time += step;
		}
	}

	public class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			LogException(exception, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			// The context argument is ignored here; Unity uses it to tie the logged message to
			// that object.
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

	public class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string dataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static string version
		{
			// A fixed value, where Unity returns the version set for the built project.
			get { return "1.0"; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url)
		{
			// Only logs the address, where Unity hands it to the system to open.
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			PlayerLoop.SendToAll("OnApplicationQuit", null);
			PlayerLoop.quitRequested = true;
		}

		/// <summary>A desktop player has no advertising identifier: the request is refused.</summary>
		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
		{
			return false;
		}
	}

	public sealed class Screen
	{
		public static int width
		{
			get { return 720; }
		}

		public static int height
		{
			get { return 1280; }
		}
	}
}
