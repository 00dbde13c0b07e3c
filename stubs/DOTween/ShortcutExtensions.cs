// Stand-in of DOTween: the Transform shortcuts (move, scale, rotate, jump, path) and DOKill.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.position, v => target.position = Snap(v, snapping),
				endValue, duration, ValuePlugins.Vector3Plugin, target);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localPosition, v => target.localPosition = Snap(v, snapping),
				endValue, duration, ValuePlugins.Vector3Plugin, target);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<float, float, PlainOptions>(() => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				p.x = Snap(x, snapping);
				target.localPosition = p;
			}, endValue, duration, ValuePlugins.FloatPlugin, target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<float, float, PlainOptions>(() => target.localPosition.y, y =>
			{
				Vector3 p = target.localPosition;
				p.y = Snap(y, snapping);
				target.localPosition = p;
			}, endValue, duration, ValuePlugins.FloatPlugin, target);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localScale, v => target.localScale = v,
				endValue, duration, ValuePlugins.Vector3Plugin, target);
		}

		/// <summary>Turns the local rotation the shortest way to the given Euler angles.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// mode is ignored here, whereas in DOTween the other RotateMode values can turn beyond
			// 360 degrees or add to the current angles.
			return new TweenerCore<Quaternion, Vector3, PlainOptions>(() => target.localRotation, q => target.localRotation = q,
				Quaternion.Euler(endValue), duration, ValuePlugins.RotationPlugin, target);
		}

		/// <summary>Moves to the end position in the given number of jumps of the given height (a sequence on the transform).</summary>
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration, snapping);
		}

		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration, snapping);
		}

		/// <summary>Moves through the waypoints, starting from the position the transform has when the tween starts.</summary>
		public static TweenerCore<Vector3, object, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// pathMode and gizmoColor are ignored here. In DOTween, pathMode sets how a look-at
			// orientation is worked out and gizmoColor colours the path drawn in the editor.
			return new TweenerCore<Vector3, object, PathOptions>(() => target.position, v => target.position = v,
				Vector3.zero, duration, new PathPlugin(path, pathType, resolution), target);
		}

		public static TweenerCore<Vector3, object, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// pathMode and gizmoColor are ignored here too, unlike in DOTween.
			return new TweenerCore<Vector3, object, PathOptions>(() => target.localPosition, v => target.localPosition = v,
				Vector3.zero, duration, new PathPlugin(path, pathType, resolution), target);
		}

		/// <summary>Kills the tweens whose target is this component (completing them first if asked); returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenManager.KillTarget(target, complete);
		}

		static Sequence Jump(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower, int numJumps,
			float duration, bool snapping)
		{
			int jumps = Math.Max(1, numJumps);
			Vector3 start = Vector3.zero;
			// A linear 0..1 progress; its getter runs when it starts, which is when the start position is taken.
			TweenerCore<float, float, PlainOptions> progress = new TweenerCore<float, float, PlainOptions>(() =>
			{
				start = get();
				return 0f;
			}, f =>
			{
				float phase = f * jumps;
				float hop = f >= 1f ? 0f : phase - (float)Math.Floor(phase);
				Vector3 p = start + (endValue - start) * f;
				p.y += jumpPower * 4f * hop * (1f - hop);
				set(Snap(p, snapping));
			}, 1f, duration, ValuePlugins.FloatPlugin, target);
			progress.ease = Ease.Linear;
			Sequence sequence = new Sequence();
			sequence.target = target;
			sequence.Add(0f, progress);
			return sequence;
		}

		static float Snap(float value, bool snapping)
		{
			return snapping ? (float)Math.Round(value) : value;
		}

		static Vector3 Snap(Vector3 value, bool snapping)
		{
			return snapping ? new Vector3(Snap(value.x, true), Snap(value.y, true), Snap(value.z, true)) : value;
		}
	}
}
