// Stand-in of Thread Ninja (CielaSpike): Task, a coroutine that runs its routine on a worker thread until the routine yields Ninja.JumpToUnity.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace CielaSpike
{
	/// <summary>
	/// The main coroutine steps this each frame. While the routine is in the background its steps run
	/// one after another on a thread-pool thread, and what it yields there is not waited for; the main
	/// coroutine waits a frame at a time until the worker reaches Ninja.JumpToUnity or the end. From
	/// then on each step runs in the main thread and its yield is passed on to the engine.
	/// </summary>
	public class Task : IEnumerator
	{
		private readonly IEnumerator routine;
		private readonly object gate = new object();
		private TaskState state;
		private bool inBackground = true;
		private bool working;
		private Exception error;
		private object current;

		public Task(IEnumerator routine)
		{
			this.routine = routine;
		}

		public object Current
		{
			get { return current; }
		}

		public bool MoveNext()
		{
			current = null;
			lock (gate)
			{
				if (working)
				{
					return true;
				}
			}
			if (state == TaskState.Error)
			{
				Debug.LogException(error);
				state = TaskState.Done;
				return false;
			}
			if (state == TaskState.Done || state == TaskState.Cancelled)
			{
				return false;
			}
			if (inBackground)
			{
				state = TaskState.Running;
				working = true;
				ThreadPool.QueueUserWorkItem(RunInBackground);
				return true;
			}
			while (routine.MoveNext())
			{
				if (routine.Current != Ninja.JumpToUnity)
				{
					current = routine.Current;
					return true;
				}
			}
			state = TaskState.Done;
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		private void RunInBackground(object unused)
		{
			TaskState next = TaskState.Running;
			try
			{
				while (next == TaskState.Running)
				{
					if (!routine.MoveNext())
					{
						next = TaskState.Done;
					}
					else if (routine.Current == Ninja.JumpToUnity)
					{
						break;
					}
				}
			}
			catch (Exception e)
			{
				error = e;
				next = TaskState.Error;
			}
			lock (gate)
			{
				state = next;
				inBackground = false;
				working = false;
			}
		}
	}
}
