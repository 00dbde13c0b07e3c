// Stand-in of Thread Ninja (CielaSpike): the marker a coroutine run by StartCoroutineAsync yields to go on in the main thread.
namespace CielaSpike
{
	public static class Ninja
	{
		private static readonly object jumpToUnity = new object();

		/// <summary>Yielded on the worker thread: the routine's next steps run in the main thread's frames.</summary>
		public static object JumpToUnity
		{
			get { return jumpToUnity; }
		}
	}
}
