// Stand-in of DOTween: DOTween Pro's DOTweenAnimation component, a timed animation with an id that fires its onPlay and onComplete events.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Core
{
	public abstract class ABSAnimationComponent : MonoBehaviour
	{
		public UnityEvent onPlay = new UnityEvent();
		public UnityEvent onComplete = new UnityEvent();
	}
}

namespace DG.Tweening
{
	/// <summary>
	/// An animation set up on an object (its id, duration and delay come from the scene or prefab). What it
	/// animates is not rebuilt: a restart plays it as a tween on this component that fires onPlay when it starts
	/// and onComplete when its time is up. It does not play by itself; DORestart or DORestartById plays it.
	/// </summary>
	public class DOTweenAnimation : ABSAnimationComponent
	{
		public string id = string.Empty;
		public float duration = 1f;
		public float delay;
		public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		Tween tween;
		float progress;

		/// <summary>Plays the animation again from its start.</summary>
		public void DORestart(bool fromHere = false)
		{
			if (tween != null)
				tween.KillTween(false);
			progress = 0f;
			tween = new TweenerCore<float, float, PlainOptions>(() => 0f, v => progress = v, 1f, duration, ValuePlugins.FloatPlugin, this)
				.SetDelay(delay)
				.SetEase(easeCurve)
				.OnPlay(() => onPlay?.Invoke())
				.OnComplete(() => onComplete?.Invoke());
		}

		/// <summary>Restarts the animations on this object that have the given id.</summary>
		public void DORestartById(string id)
		{
			foreach (DOTweenAnimation animation in GetComponents<DOTweenAnimation>())
				if (animation.id == id)
					animation.DORestart();
		}
	}
}
