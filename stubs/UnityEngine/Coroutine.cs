// Stand-in of Unity's yield instructions and coroutines: what a coroutine may yield and when it resumes.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object waitingFor;
		internal float resumeTime;
		internal bool done;
		internal int lastStepFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>True when what the coroutine last yielded lets it go on in this phase of the frame.</summary>
		internal bool Ready(bool endOfFrame)
		{
			object w = waitingFor;
			if (w is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (w == null)
				return true;
			if (w is WaitForSeconds)
				return Time.time >= resumeTime;
			if (w is Coroutine c)
				return c.done;
			if (w is AsyncOperation op)
				return op.isDone;
			if (w is CustomYieldInstruction y)
				return !y.keepWaiting;
			return true;
		}
	}
}
