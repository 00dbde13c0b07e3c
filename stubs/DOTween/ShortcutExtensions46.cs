// Stand-in of DOTween: the UI shortcuts (RectTransform anchored position and size, Image colour, fade and fill, CanvasGroup fade).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions46
	{
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<float, float, PlainOptions>(() => target.anchoredPosition.x, x =>
			{
				Vector2 p = target.anchoredPosition;
				p.x = snapping ? Mathf.Round(x) : x;
				target.anchoredPosition = p;
			}, endValue, duration, ValuePlugins.FloatPlugin, target);
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.sizeDelta,
				v => target.sizeDelta = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v,
				endValue, duration, ValuePlugins.Vector2Plugin, target);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return new TweenerCore<Color, Color, PlainOptions>(() => target.color, c => target.color = c,
				endValue, duration, ValuePlugins.ColorPlugin, target);
		}

		/// <summary>Tweens the alpha of the image's colour.</summary>
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return new TweenerCore<float, float, PlainOptions>(() => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, ValuePlugins.FloatPlugin, target);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new TweenerCore<float, float, PlainOptions>(() => target.alpha, a => target.alpha = a,
				endValue, duration, ValuePlugins.FloatPlugin, target);
		}

		/// <summary>Tweens the fill amount towards an end value kept within 0..1.</summary>
		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return new TweenerCore<float, float, PlainOptions>(() => target.fillAmount, f => target.fillAmount = f,
				Mathf.Clamp01(endValue), duration, ValuePlugins.FloatPlugin, target);
		}
	}
}
