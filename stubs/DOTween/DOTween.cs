// Stand-in of DOTween: the DOTween entry points that the game calls (Sequence, To, TotalPlayingTweens).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTween
	{
		/// <summary>A new empty sequence; it plays from the next frame.</summary>
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>Tweens a value, read by the getter and written by the setter, to the end value.</summary>
		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, ValuePlugins.Vector2Plugin, null);
		}

		/// <summary>Tweens that are alive and not paused, a sequence counting as one.</summary>
		public static int TotalPlayingTweens()
		{
			return TweenManager.TotalPlaying();
		}
	}
}
