// Stand-in of DOTween: the controls of a tween (Kill, Pause, Play, Rewind).
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Stops the tween for good; with complete it first jumps to its end and calls OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null)
				t.KillTween(complete);
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null)
				t.PauseTween();
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null)
				t.PlayTween();
			return t;
		}

		/// <summary>Puts the target back to the start values and pauses the tween.</summary>
		public static void Rewind(this Tween t, bool includeDelay = true)
		{
			if (t != null)
				t.RewindTween(includeDelay);
		}
	}
}
