// Stand-in of Thread Ninja (CielaSpike): StartCoroutineAsync, which starts a coroutine whose first part runs on a worker thread.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public static class ThreadNinjaMonoBehaviourExtensions
	{
		/// <summary>
		/// Runs the routine on a thread-pool thread until it yields Ninja.JumpToUnity, then on as an
		/// ordinary coroutine of this behaviour.
		/// </summary>
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			return behaviour.StartCoroutine(new Task(routine));
		}
	}
}
