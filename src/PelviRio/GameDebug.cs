using UnityEngine;

namespace PelviRio
{
	/// <summary>
	/// The game's logger. Assert and Warning report when their condition is false; neither stops the game.
	/// </summary>
	public static class GameDebug
	{
		public static void Log(object message)
		{
			Debug.Log(message);
		}

		public static void Log(string tag, string category, string message)
		{
			Debug.Log("[" + tag + "]" + (string.IsNullOrEmpty(category) ? string.Empty : "[" + category + "]") + " " + message);
		}

		public static void LogWarning(object message)
		{
			Debug.LogWarning(message);
		}

		public static void LogError(object message)
		{
			Debug.LogError(message);
		}

		public static void Warning(bool condition, string message)
		{
			if (!condition)
				Debug.LogWarning(message);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				Debug.LogError("Assertion failed: " + message);
		}
	}
}
