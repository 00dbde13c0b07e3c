// Stand-in of DOTween: the manager that advances every playing tween each frame from one hidden MonoBehaviour, and the ease curves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>Holds the tweens that play on their own (not in a sequence) and advances them each frame.</summary>
	internal static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent driver;

		internal static void Add(Tween tween)
		{
			if (!driver)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		/// <summary>Advances each tween by the frame time; a tween added meanwhile starts with the next frame.</summary>
		internal static void Update(float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.active || tween.sequenceParent != null)
					continue;
				try
				{
					tween.Advance(deltaTime);
				}
				catch (Exception e)
				{
					// Safe mode: a tween whose getter, setter or target fails is killed, the others go on.
					Debug.LogException(e);
					tween.MarkKilled();
					Remove(tween);
				}
			}
		}

		internal static int TotalPlaying()
		{
			int count = 0;
			foreach (Tween tween in tweens)
				if (tween.active && tween.isPlaying)
					count++;
			return count;
		}

		/// <summary>Kills the tweens (not in a sequence) whose target is the given object.</summary>
		internal static int KillTarget(object target, bool complete)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
				if (tween.active && ReferenceEquals(tween.target, target))
				{
					tween.KillTween(complete);
					count++;
				}
			return count;
		}
	}

	/// <summary>The hidden object's script: its Update advances every tween.</summary>
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			TweenManager.Update(Time.deltaTime);
		}
	}

	/// <summary>Maps a time ratio (0..1) to an eased ratio, by a named curve or by an AnimationCurve.</summary>
	internal static class Easing
	{
		const float HalfPi = (float)(Math.PI / 2);

		internal static float Evaluate(Ease ease, AnimationCurve curve, float t)
		{
			if (curve != null)
				return curve.Evaluate(t);
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine:
					return (float)Math.Sin(t * HalfPi);
				case Ease.OutCubic:
					{
						float u = 1f - t;
						return 1f - u * u * u;
					}
				case Ease.InOutQuint:
					{
						if (t < 0.5f)
							return 16f * t * t * t * t * t;
						float u = 2f - 2f * t;
						return 1f - u * u * u * u * u / 2f;
					}
				case Ease.InOutElastic:
					return InOutElastic(t);
				default:
					return t * (2f - t);
			}
		}

		static float InOutElastic(float t)
		{
			if (t <= 0f)
				return 0f;
			if (t >= 1f)
				return 1f;
			// Swings of period 0.225 that grow towards the middle and die out after it.
			double s = Math.Sin((20 * t - 11.125) * (2 * Math.PI / 4.5));
			if (t < 0.5f)
				return (float)(-0.5 * Math.Pow(2, 20 * t - 10) * s);
			return (float)(0.5 * Math.Pow(2, 10 - 20 * t) * s + 1);
		}
	}
}
