// Part of the engine stand-in: the player loop that Unity runs. It calls the MonoBehaviour messages by
// reflection as Unity does (Awake and OnEnable when a component becomes active, Start before its first
// Update, Update, LateUpdate, OnDisable, OnDestroy), steps coroutines, destroys objects at the end of the
// frame and loads the scenes that the host registered. The player (host) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>Seconds that one frame advances the game clock.</summary>
		public const float FrameSeconds = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object target, float time)> toDestroy = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static (string name, AsyncOperation op)? pendingScene;
		static int loading;

		public static int frameCount { get; private set; }

		/// <summary>Engine parts that advance once a frame, after Update and its coroutines, before LateUpdate (the Animator).</summary>
		internal static event Action EngineUpdate;

		public static bool quitRequested { get; internal set; }

		/// <summary>Name of the scene that was loaded last.</summary>
		public static string activeScene { get; private set; } = string.Empty;

		/// <summary>The host registers each scene: the builder creates its root object(s) with their scripts.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Loads a registered scene now, as the first scene of the player.</summary>
		public static void LoadSceneNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			foreach (GameObject go in objects.ToArray())
				if (go.inScene && !go.isDestroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			activeScene = name;
			BuildObjects(build);
		}

		/// <summary>Runs a builder with Awake held back, then wakes every object it made, as a scene load does.</summary>
		public static void BuildObjects(Action build)
		{
			int before = objects.Count;
			loading++;
			try
			{
				build();
			}
			finally
			{
				loading--;
			}
			foreach (GameObject go in objects.Skip(before).ToArray())
				if (go.transform.parent == null)
					Activate(go);
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingScene = (name, op);
			return op;
		}

		/// <summary>Runs one frame: scene switch, Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void RunFrame()
		{
			frameCount++;
			Time.Advance(FrameSeconds);
			if (pendingScene != null)
			{
				(string name, AsyncOperation op) = pendingScene.Value;
				pendingScene = null;
				LoadSceneNow(name);
				op.isDone = true;
			}
			MonoBehaviour[] snapshot = live.OrderBy(ExecutionOrder).ToArray();
			foreach (MonoBehaviour mb in snapshot)
				if (IsLive(mb) && !mb.started)
				{
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine && IsLive(mb))
						StartCoroutine(mb, routine);
				}
			foreach (MonoBehaviour mb in snapshot)
				if (IsLive(mb) && mb.started)
					Call(mb, "Update");
			StepCoroutines(false);
			EngineUpdate?.Invoke();
			foreach (MonoBehaviour mb in snapshot)
				if (IsLive(mb) && mb.started)
					Call(mb, "LateUpdate");
			StepCoroutines(true);
			for (int i = 0; i < toDestroy.Count; i++)
				if (toDestroy[i].time <= Time.time)
				{
					Object target = toDestroy[i].target;
					toDestroy.RemoveAt(i--);
					if (!target.isDestroyed)
						DestroyNow(target);
				}
			live.RemoveAll(mb => !mb.onEnableCalled || mb.isDestroyed);
		}

		/// <summary>Runs frames until the game clock has advanced by the given seconds.</summary>
		public static void RunFor(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameSeconds);
			for (int i = 0; i < frames && !quitRequested; i++)
				RunFrame();
		}

		/// <summary>Sends a message (OnApplicationPause, OnApplicationQuit, ...) to every active script.</summary>
		public static void SendToAll(string message, object argument)
		{
			foreach (MonoBehaviour mb in live.ToArray())
				if (IsLive(mb))
					Invoke(mb, message, argument);
		}

		static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();

		static int ExecutionOrder(MonoBehaviour mb)
		{
			Type type = mb.GetType();
			if (!orders.TryGetValue(type, out int order))
				orders[type] = order = type.GetCustomAttribute<DefaultExecutionOrder>(false)?.order ?? 0;
			return order;
		}

		static bool IsLive(MonoBehaviour mb)
		{
			return mb.onEnableCalled && !mb.isDestroyed;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => go.inScene && !go.isDestroyed).ToArray();
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.GetComponents(type))
					yield return c;
			}
		}

		/// <summary>Wakes a component added to an active object.</summary>
		internal static void Awaken(Component c)
		{
			if (loading == 0 && c is MonoBehaviour mb)
				Refresh(mb, mb.gameObject.activeInHierarchy);
		}

		/// <summary>Calls Awake and OnEnable on what an activation made active, below and at this object.</summary>
		internal static void Activate(GameObject root)
		{
			if (loading > 0 || !root.activeInHierarchy)
				return;
			RefreshTree(root);
		}

		/// <summary>Calls OnDisable on what a deactivation made inactive, and stops its coroutines.</summary>
		internal static void Deactivate(GameObject root)
		{
			RefreshTree(root);
		}

		static void RefreshTree(GameObject root)
		{
			foreach (GameObject go in root.SelfAndDescendants())
			{
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.isDestroyed)
						Refresh(mb, active);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.owner != null && (mb.awoken || mb.gameObject.activeInHierarchy))
				Refresh(mb, mb.gameObject.activeInHierarchy);
		}

		static void Refresh(MonoBehaviour mb, bool active)
		{
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.isDestroyed)
					return;
				active = mb.gameObject.activeInHierarchy;
			}
			bool enable = active && mb.enabledFlag;
			if (enable && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				live.Add(mb);
				Call(mb, "OnEnable");
			}
			else if (!enable && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				if (!active)
					StopCoroutines(mb, c => true);
				Call(mb, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			toDestroy.Add((target, Time.time + delay));
		}

		internal static void DestroyNow(Object target)
		{
			if (target is GameObject go)
			{
				List<GameObject> all = go.SelfAndDescendants().ToList();
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.onEnableCalled)
						{
							mb.onEnableCalled = false;
							Call(mb, "OnDisable");
						}
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.awoken)
							Call(mb, "OnDestroy");
						c.isDestroyed = true;
						if (c is MonoBehaviour m)
							StopCoroutines(m, r => true);
					}
				go.transform.Detach();
				foreach (GameObject g in all)
				{
					g.isDestroyed = true;
					objects.Remove(g);
				}
			}
			else if (target is Transform)
			{
				throw new InvalidOperationException("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (target is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnableCalled)
					{
						mb.onEnableCalled = false;
						Call(mb, "OnDisable");
					}
					if (mb.awoken)
						Call(mb, "OnDestroy");
					StopCoroutines(mb, r => true);
				}
				c.isDestroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				target.isDestroyed = true;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c))
				{
					c.done = true;
					coroutines.Remove(c);
				}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.isDestroyed)
				{
					coroutines.Remove(c);
					continue;
				}
				if (c.lastStepFrame != frameCount && c.Ready(endOfFrame))
					Step(c);
			}
		}

		static void Step(Coroutine c)
		{
			c.lastStepFrame = frameCount;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			object yielded = c.routine.Current;
			if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
				yielded = StartCoroutine(c.owner, nested);
			if (yielded is WaitForSeconds wait)
				c.resumeTime = Time.time + wait.seconds;
			c.waitingFor = yielded;
		}

		static MethodInfo Find(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name + parameters), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
			methods[(type, name + parameters)] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, string message)
		{
			return Invoke(mb, message, null, false);
		}

		internal static object Invoke(MonoBehaviour mb, string message, object argument, bool withArgument = true)
		{
			MethodInfo m = withArgument ? Find(mb.GetType(), message, 1) : null;
			object[] args = m != null ? new[] { argument } : null;
			m = m ?? Find(mb.GetType(), message, 0);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException, mb);
				return null;
			}
		}
	}
}
