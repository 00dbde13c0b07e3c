// Stand-in of DOTween: Tween, Tweener, TweenerCore and Sequence, the tweens that move values over time and call their callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>Something that can be placed on a sequence's timeline.</summary>
	public abstract class ABSSequentiable
	{
		/// <summary>Where it starts on the timeline of the sequence that holds it.</summary>
		internal float sequencedPosition;
	}
}

namespace DG.Tweening
{
	/// <summary>
	/// A tween's own timeline: its delay, then its loops of one duration each. A tween on its own (not in a
	/// sequence) advances by the frame time while it plays; a tween in a sequence is moved by the sequence.
	/// </summary>
	public abstract class Tween : ABSSequentiable
	{
		internal object target;
		internal float duration;
		internal float delay;
		/// <summary>Number of loops; -1 loops for ever (a tween in a sequence plays once).</summary>
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease;
		internal AnimationCurve easeCurve;
		internal bool isRelative;
		internal TweenCallback onComplete;
		internal TweenCallback onPlay;
		internal TweenCallback onUpdate;
		internal Sequence sequenceParent;
		/// <summary>False once the tween is killed.</summary>
		internal bool active = true;
		internal bool isPlaying = true;
		/// <summary>Its start values are taken (after the delay).</summary>
		internal bool started;
		/// <summary>It has reached its end; OnComplete fired.</summary>
		internal bool completed;
		/// <summary>Time on its own timeline, delay included.</summary>
		internal float position;
		bool playFired;

		/// <summary>Rounding slack of float time sums: a tween this close to its end has reached it.</summary>
		internal const float TimeTolerance = 1e-5f;

		internal Tween(Ease defaultEase)
		{
			ease = defaultEase;
		}

		/// <summary>Its length on the timeline of a sequence: delay and every loop (an endless one counts once).</summary>
		internal float NestedDuration
		{
			get { return delay + duration * Math.Max(1, loops); }
		}

		/// <summary>The end of its own timeline; infinite for endless loops.</summary>
		internal float FullDuration
		{
			get { return loops < 0 && sequenceParent == null ? float.PositiveInfinity : NestedDuration; }
		}

		/// <summary>Its target is an engine object that was destroyed (DOTween's safe mode then kills it).</summary>
		internal bool TargetDestroyed
		{
			get
			{
				UnityEngine.Object o = target as UnityEngine.Object;
				return !ReferenceEquals(o, null) && !o;
			}
		}

		/// <summary>Takes the start values, when the tween first starts after its delay.</summary>
		internal abstract void Startup();

		/// <summary>Shows the state at a point of one loop: ratio 0 is its start and 1 its end, before easing.</summary>
		internal abstract void Render(float ratio, int loop);

		/// <summary>Puts the target back to the start values.</summary>
		internal abstract void RenderStart();

		/// <summary>Advances a tween on its own by the frame time (called by the manager).</summary>
		internal void Advance(float deltaTime)
		{
			if (!active || !isPlaying)
				return;
			if (TargetDestroyed)
			{
				KillTween(false);
				return;
			}
			float next = position + deltaTime;
			if (!playFired && next >= delay)
			{
				playFired = true;
				Fire(onPlay);
				if (!active || !isPlaying)
					return;
			}
			Goto(next);
			if (completed && active)
				KillTween(false);
		}

		/// <summary>Moves to a time on its own timeline, calling OnUpdate and, on reaching the end, OnComplete.</summary>
		internal void Goto(float time)
		{
			position = time;
			if (!started)
			{
				if (time < delay)
					return;
				started = true;
				Startup();
				if (sequenceParent != null)
					Fire(onPlay);
			}
			int count = sequenceParent != null ? Math.Max(1, loops) : loops;
			float local = Math.Max(0f, time - delay);
			bool end;
			int loop;
			float ratio;
			if (duration <= 0f)
			{
				end = true;
				loop = Math.Max(1, count) - 1;
				ratio = 1f;
			}
			else if (count > 0 && local >= duration * count - TimeTolerance)
			{
				end = true;
				loop = count - 1;
				ratio = 1f;
			}
			else
			{
				end = false;
				loop = (int)(local / duration);
				ratio = (local - loop * duration) / duration;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				ratio = 1f - ratio;
			Render(ratio, loop);
			if (!active)
				return;
			Fire(onUpdate);
			if (!end)
			{
				completed = false;
			}
			else if (!completed)
			{
				completed = true;
				Fire(onComplete);
			}
		}

		internal void KillTween(bool complete)
		{
			if (!active || sequenceParent != null)
				return;
			if (complete && loops >= 0 && !completed && !TargetDestroyed)
			{
				try
				{
					Goto(FullDuration);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			MarkKilled();
			TweenManager.Remove(this);
		}

		internal virtual void MarkKilled()
		{
			active = false;
			isPlaying = false;
		}

		internal void PauseTween()
		{
			if (sequenceParent == null)
				isPlaying = false;
		}

		internal void PlayTween()
		{
			if (!active || sequenceParent != null || isPlaying)
				return;
			isPlaying = true;
			playFired = false;
		}

		internal void RewindTween(bool includeDelay)
		{
			if (!active || sequenceParent != null)
				return;
			if (started)
				RenderStart();
			position = includeDelay || !started ? 0f : delay;
			completed = false;
			isPlaying = false;
			playFired = false;
		}

		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
				return;
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	/// <summary>A tween that moves one value from a start to an end.</summary>
	public abstract class Tweener : Tween
	{
		internal Tweener() : base(Ease.OutQuad)
		{
		}

		internal override void Render(float ratio, int loop)
		{
			Apply(Easing.Evaluate(ease, easeCurve, ratio));
		}

		internal override void RenderStart()
		{
			Apply(Easing.Evaluate(ease, easeCurve, 0f));
		}

		/// <summary>Sets the value at an eased ratio between start (0) and end (1).</summary>
		internal abstract void Apply(float eased);

		/// <summary>Turns the tween around: the target jumps to the end value now and moves back to where it was.</summary>
		internal abstract void MakeFrom();
	}
}

namespace DG.Tweening.Core
{
	/// <summary>A tweener of a value of type T1, read by a getter and written by a setter.</summary>
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal readonly DOGetter<T1> getter;
		internal readonly DOSetter<T1> setter;
		internal readonly TweenPlugin<T1> plugin;
		internal T1 startValue;
		internal T1 endValue;
		bool isFrom;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, TweenPlugin<T1> plugin, object target)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.plugin = plugin;
			this.target = target;
			TweenManager.Add(this);
		}

		internal override void Startup()
		{
			if (!isFrom)
			{
				startValue = getter();
				if (isRelative)
					endValue = plugin.Add(startValue, endValue);
			}
			plugin.Startup(startValue);
		}

		internal override void Apply(float eased)
		{
			setter(plugin.Evaluate(startValue, endValue, eased));
		}

		internal override void MakeFrom()
		{
			if (started || isFrom || !plugin.CanFrom)
				return;
			T1 current = getter();
			startValue = isRelative ? plugin.Add(current, endValue) : endValue;
			endValue = current;
			isRelative = false;
			isFrom = true;
			setter(startValue);
		}
	}
}

namespace DG.Tweening
{
	/// <summary>A timeline of tweens: each starts at its place on it, and the sequence moves them all.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		float cursor;
		int renderedLoop = -1;

		internal Sequence() : base(Ease.Linear)
		{
			TweenManager.Add(this);
		}

		/// <summary>Places a tween at a time on the timeline; the sequence grows to hold it.</summary>
		internal void Add(float at, Tween tween)
		{
			if (tween == null || tween == this || !tween.active || tween.sequenceParent != null || started)
			{
				Debug.LogWarning("DOTween: a tween that is killed, nested or playing can't be added to a sequence");
				return;
			}
			TweenManager.Remove(tween);
			tween.sequenceParent = this;
			tween.sequencedPosition = at;
			int i = children.Count;
			while (i > 0 && children[i - 1].sequencedPosition > at)
				i--;
			children.Insert(i, tween);
			duration = Math.Max(duration, at + tween.NestedDuration);
		}

		internal override void Startup()
		{
		}

		internal override void Render(float ratio, int loop)
		{
			if (renderedLoop >= 0 && loop != renderedLoop)
			{
				// Finish the loop that was playing before turning round or starting over.
				RenderChildren(loopType == LoopType.Yoyo && renderedLoop % 2 == 1 ? 0f : duration);
				if (loopType == LoopType.Restart)
					RenderChildren(0f);
			}
			renderedLoop = loop;
			RenderChildren(duration * Easing.Evaluate(ease, easeCurve, ratio));
		}

		internal override void RenderStart()
		{
			renderedLoop = 0;
			RenderChildren(0f);
		}

		/// <summary>Moves every child that the time reaches, in timeline order (backwards in reverse order).</summary>
		void RenderChildren(float time)
		{
			bool forward = time >= cursor;
			cursor = time;
			for (int n = 0; n < children.Count; n++)
			{
				if (!active)
					return;
				Tween child = children[forward ? n : children.Count - 1 - n];
				if (!child.active)
					continue;
				if (child.TargetDestroyed)
				{
					child.MarkKilled();
					continue;
				}
				float local = time - child.sequencedPosition;
				if (!child.started && local < 0f)
					continue;
				float length = child.NestedDuration;
				local = local >= length - TimeTolerance ? length : Math.Max(0f, local);
				if (child.started && child.position == local)
					continue;
				child.Goto(local);
			}
		}

		internal override void MarkKilled()
		{
			base.MarkKilled();
			foreach (Tween child in children)
				child.MarkKilled();
		}
	}
}
