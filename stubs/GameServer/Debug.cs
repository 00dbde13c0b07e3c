// Stand-in of the engine's logger for the shared protobuf codec (stubs/PomeloProtobuf/Protobuf.cs
// logs through UnityEngine.Debug): the server writes those lines to its error output.
using System;

namespace UnityEngine
{
	internal static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
