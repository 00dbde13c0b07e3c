// Stand-in of DOTween: the settings chained onto a tween (sequence Append/Insert, callbacks, delay, ease, loops, relative, From).
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		/// <summary>Places the tween at the current end of the sequence.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && s.active)
				s.Add(s.duration, t);
			return s;
		}

		/// <summary>Places the tween at the given time of the sequence.</summary>
		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			if (s != null && s.active)
				s.Add(atPosition, t);
			return s;
		}

		/// <summary>Called once when the tween reaches its end (never for endless loops).</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
				t.onComplete = action;
			return t;
		}

		/// <summary>Called when the tween starts playing after its delay, and again each time it is played after a pause.</summary>
		public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
				t.onPlay = action;
			return t;
		}

		/// <summary>Called each time the tween has moved its value.</summary>
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
				t.onUpdate = action;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.started && t.sequenceParent == null)
				t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
			{
				t.ease = ease;
				t.easeCurve = null;
			}
			return t;
		}

		/// <summary>Eases by the curve (time 0..1 to value 0..1); a missing curve leaves the ease as it was.</summary>
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			if (t != null && t.active && animCurve != null)
				t.easeCurve = animCurve;
			return t;
		}

		/// <summary>Plays the tween the given number of times (-1: for ever), each loop restarting or going back.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && t.active && !t.started && t.sequenceParent == null)
			{
				t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>The end value is taken as an offset from the start value.</summary>
		public static T SetRelative<T>(this T t) where T : Tween
		{
			if (t != null && t.active && !t.started)
				t.isRelative = true;
			return t;
		}

		/// <summary>The target jumps to the end value now and tweens back to the value it had.</summary>
		public static T From<T>(this T t) where T : Tweener
		{
			if (t != null && t.active)
				t.MakeFrom();
			return t;
		}
	}
}
