// Stand-in of Unity's animation: an Animator that runs a small state list (states with a length, behaviours and
// trigger/bool/int transitions) once a frame, StateMachineBehaviour callbacks, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// One state of an Animator, as an asset describes it. The first state of the list is the default state.
	/// A state with a length ends after that many seconds (at once when the length is 0) and then goes on to
	/// <see cref="next"/>, unless it loops; its behaviours are StateMachineBehaviour class names.
	/// </summary>
	[Serializable]
	public class AnimatorState
	{
		public string name;
		public float length;
		public bool loop;
		public string next;
		public List<string> behaviours = new List<string>();
		public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
		/// <summary>Functions called on the animator's object when the state's time passes theirs.</summary>
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	/// <summary>An animation event: at this many seconds into the state, the function is called on the
	/// animator's object (with the string parameter where the function takes one).</summary>
	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}

	/// <summary>
	/// A move to the state <see cref="to"/> when the parameter <see cref="when"/> holds: a trigger that is set
	/// (and is used up), a bool equal to <see cref="value"/> ("true" when empty), or an int equal to it.
	/// </summary>
	[Serializable]
	public class AnimatorTransition
	{
		public string when;
		public string value;
		public string to;
	}

	public struct AnimatorStateInfo
	{
		readonly string mName;
		readonly float mLength;
		readonly float mNormalizedTime;
		readonly bool mLoop;

		internal AnimatorStateInfo(string name, float length, float normalizedTime, bool loop)
		{
			mName = name;
			mLength = length;
			mNormalizedTime = normalizedTime;
			mLoop = loop;
		}

		/// <summary>True for the state's name, or its name on the base layer ("Base Layer.Idle").</summary>
		public bool IsName(string name)
		{
			return mName != null && (name == mName || name == "Base Layer." + mName);
		}

		public float length
		{
			get { return mLength; }
		}

		public float normalizedTime
		{
			get { return mNormalizedTime; }
		}

		public bool loop
		{
			get { return mLoop; }
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>
	/// Runs its states once a frame, after Update: a Play or a transition takes effect there, OnStateExit is called
	/// on the old state's behaviours and OnStateEnter on the new one's, and the state's time advances by
	/// Time.deltaTime * speed. An inactive or disabled Animator starts again from the default state when it comes
	/// back. An Animator without states only remembers its parameters and the last state played.
	/// </summary>
	public class Animator : Behaviour
	{
		static readonly List<Animator> all = new List<Animator>();

		[SerializeField]
		List<AnimatorState> states = new List<AnimatorState>();
		/// <summary>Transitions taken from whatever state is playing, tried before the state's own.</summary>
		[SerializeField]
		List<AnimatorTransition> anyState = new List<AnimatorTransition>();

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();
		readonly Dictionary<AnimatorState, StateMachineBehaviour[]> behaviourObjects = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
		bool running;
		bool stopped;
		AnimatorState current;
		string currentName;
		float normalizedTime;
		string pendingState;
		float pendingTime;
		float mSpeed = 1f;

		static Animator()
		{
			PlayerLoop.EngineUpdate += UpdateAll;
		}

		public Animator()
		{
			all.Add(this);
		}

		public float speed
		{
			get { return mSpeed; }
			set { mSpeed = value; }
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		/// <summary>Moves to the state on the next animator update; a normalizedTime of -Infinity starts it at 0.</summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			pendingState = stateName;
			pendingTime = normalizedTime;
			stopped = false;
		}

		/// <summary>Halts the animator where it is, until the next Play.</summary>
		public void Stop()
		{
			stopped = true;
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public int GetInteger(string name)
		{
			return ints.TryGetValue(name, out int value) ? value : 0;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return floats.TryGetValue(name, out float value) ? value : 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (!running)
				return default(AnimatorStateInfo);
			return new AnimatorStateInfo(currentName, current != null ? current.length : 0f, normalizedTime, current != null && current.loop);
		}

		/// <summary>Steps the animator at once by deltaTime, as the frame's animator update does.</summary>
		public void Update(float deltaTime)
		{
			Step(deltaTime);
		}

		/// <summary>Transitions here are instant.</summary>
		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		static void UpdateAll()
		{
			all.RemoveAll(a => a.isDestroyed);
			foreach (Animator a in all.ToArray())
				if (!a.isDestroyed)
					a.Step(Time.deltaTime);
		}

		void Step(float deltaTime)
		{
			if (!isActiveAndEnabled)
			{
				running = false;
				current = null;
				currentName = null;
				pendingState = null;
				return;
			}
			if (stopped)
				return;
			bool moved = true;
			if (pendingState != null)
			{
				string target = pendingState;
				pendingState = null;
				AnimatorState state = FindState(target);
				float start = float.IsNegativeInfinity(pendingTime) ? 0f : pendingTime;
				if (state == null && states != null && states.Count > 0)
				{
					Debug.LogWarning("Animator.GotoState: State could not be found: " + target);
					moved = false;
				}
				else if (state == null)
					currentName = target;
				else if (!running || state != current || !float.IsNegativeInfinity(pendingTime))
					MoveTo(state, start);
				else
					moved = false;
				running = true;
			}
			else if (!running)
			{
				running = true;
				if (states != null && states.Count > 0 && states[0] != null)
					MoveTo(states[0], 0f);
			}
			else
			{
				moved = TakeTransition();
			}
			if (!running || current == null || !isActiveAndEnabled)
				return;
			float before = normalizedTime;
			AnimatorState playing = current;
			if (current.length > 0f)
				normalizedTime += deltaTime * mSpeed / current.length;
			else
				normalizedTime = Math.Max(normalizedTime, 1f);
			foreach (AnimationEvent ev in playing.events ?? new List<AnimationEvent>())
			{
				float at = playing.length > 0f ? ev.time / playing.length : 0f;
				if (before < at && at <= normalizedTime || at == 0f && before == 0f)
					gameObject.SendMessage(ev.functionName, ev.stringParameter);
			}
			if (current != playing || !isActiveAndEnabled)
				return;
			if (!moved && !current.loop && normalizedTime >= 1f && !string.IsNullOrEmpty(current.next))
			{
				AnimatorState next = FindState(current.next);
				if (next != null)
					MoveTo(next, 0f);
			}
		}

		AnimatorState FindState(string name)
		{
			if (states == null || name == null)
				return null;
			if (name.StartsWith("Base Layer."))
				name = name.Substring("Base Layer.".Length);
			return states.FirstOrDefault(s => s != null && s.name == name);
		}

		bool TakeTransition()
		{
			IEnumerable<AnimatorTransition> own = current != null && current.transitions != null ? current.transitions : Enumerable.Empty<AnimatorTransition>();
			IEnumerable<AnimatorTransition> any = anyState ?? Enumerable.Empty<AnimatorTransition>();
			foreach (AnimatorTransition t in any.Concat(own))
			{
				if (t == null || string.IsNullOrEmpty(t.when))
					continue;
				AnimatorState target = FindState(t.to);
				if (target == null)
					continue;
				bool isTrigger = triggers.Contains(t.when);
				// From any state a condition that keeps holding would restart its own target every frame.
				if (target == current && !isTrigger && (current.transitions == null || !current.transitions.Contains(t)))
					continue;
				if (!Holds(t))
					continue;
				if (isTrigger)
					triggers.Remove(t.when);
				MoveTo(target, 0f);
				return true;
			}
			return false;
		}

		bool Holds(AnimatorTransition t)
		{
			string v = string.IsNullOrEmpty(t.value) ? "true" : t.value.Trim().ToLowerInvariant();
			bool expected = v == "true" || v == "1";
			if (triggers.Contains(t.when))
				return expected;
			if (bools.TryGetValue(t.when, out bool b))
				return b == expected;
			if (ints.TryGetValue(t.when, out int i))
				return int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? i == n : (i != 0) == expected;
			if (floats.TryGetValue(t.when, out float f))
				return float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? f > x : (f != 0f) == expected;
			// A parameter never set is false / 0.
			return v == "false" || v == "0";
		}

		void MoveTo(AnimatorState state, float startTime)
		{
			if (running && current != null)
			{
				AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
				foreach (StateMachineBehaviour b in Behaviours(current))
					Notify(b, false, old);
				if (!isActiveAndEnabled)
				{
					running = false;
					current = null;
					currentName = null;
					return;
				}
			}
			running = true;
			current = state;
			currentName = state.name;
			normalizedTime = startTime;
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			foreach (StateMachineBehaviour b in Behaviours(state))
				Notify(b, true, info);
		}

		void Notify(StateMachineBehaviour b, bool enter, AnimatorStateInfo info)
		{
			try
			{
				if (enter)
					b.OnStateEnter(this, info, 0);
				else
					b.OnStateExit(this, info, 0);
			}
			catch (Exception e)
			{
				Debug.LogException(e, this);
			}
		}

		/// <summary>This animator's own instances of the state's behaviours, made on first use.</summary>
		StateMachineBehaviour[] Behaviours(AnimatorState state)
		{
			if (behaviourObjects.TryGetValue(state, out StateMachineBehaviour[] found))
				return found;
			List<StateMachineBehaviour> made = new List<StateMachineBehaviour>();
			foreach (string typeName in state.behaviours ?? new List<string>())
			{
				Type type = BehaviourType(typeName);
				StateMachineBehaviour b = (StateMachineBehaviour)Cloner.CreateInstance(type);
				b.name = type.Name;
				made.Add(b);
			}
			found = made.ToArray();
			behaviourObjects[state] = found;
			return found;
		}

		static Type BehaviourType(string name)
		{
			Type type = Prefabs.FindType(name);
			if (!typeof(StateMachineBehaviour).IsAssignableFrom(type))
				throw new ArgumentException(name + " is no StateMachineBehaviour");
			return type;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>A curve through its keys, evaluated by straight lines between them and held flat outside them.</summary>
	[Serializable]
	public sealed class AnimationCurve
	{
		[SerializeField]
		Keyframe[] mKeys;

		public AnimationCurve()
		{
			mKeys = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])(mKeys ?? new Keyframe[0]).Clone(); }
			set { mKeys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
		}

		public int length
		{
			get { return mKeys != null ? mKeys.Length : 0; }
		}

		public float Evaluate(float time)
		{
			if (mKeys == null || mKeys.Length == 0)
				return 0f;
			if (time <= mKeys[0].time)
				return mKeys[0].value;
			for (int i = 1; i < mKeys.Length; i++)
			{
				Keyframe a = mKeys[i - 1];
				Keyframe b = mKeys[i];
				if (time < b.time)
				{
					float span = b.time - a.time;
					return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			}
			return mKeys[mKeys.Length - 1].value;
		}
	}
}
