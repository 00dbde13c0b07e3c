// Stand-in of Unity's UnityEvent and UnityAction: events with runtime listeners, which Instantiate does not copy (as in Unity).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A listener set in the inspector: a public method of the target, called by name.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		/// <summary>The inspector's fixed argument (bool, int, float or string), for a method that takes one; the event's own is then not passed.</summary>
		public string argument;
		/// <summary>The inspector's object argument, for a method (public or not, as Unity finds it) that takes one.</summary>
		public Object objectArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		List<Delegate> m_Calls;
		[SerializeField]
		List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// <summary>Calls the inspector's listeners, with the event's argument where the method takes one.</summary>
		internal void InvokePersistent(params object[] args)
		{
			foreach (PersistentCall call in m_PersistentCalls)
			{
				if (call.objectArgument != null)
				{
					call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { call.objectArgument.GetType() }, null).Invoke(call.target, new object[] { call.objectArgument });
					continue;
				}
				bool fixedArgument = !string.IsNullOrEmpty(call.argument);
				MethodInfo m = call.target.GetType().GetMethods().First(x => x.Name == call.method && x.GetParameters().Length <= (fixedArgument ? 1 : args.Length));
				object[] given = fixedArgument && m.GetParameters().Length == 1
					? new[] { Convert.ChangeType(call.argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : args;
				m.Invoke(call.target, m.GetParameters().Length == 0 ? null : given);
			}
		}

		List<Delegate> Calls
		{
			get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
		}

		internal void AddCall(Delegate call)
		{
			if (call != null)
				Calls.Add(call);
		}

		internal void RemoveCall(Delegate call)
		{
			int i = Calls.LastIndexOf(call);
			if (i >= 0)
				Calls.RemoveAt(i);
		}

		/// <summary>The listeners as they are when the event is raised; changes made by a listener apply to the next call.</summary>
		internal Delegate[] Snapshot()
		{
			return m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			if (m_Calls != null)
				m_Calls.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent()
		{
		}

		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			InvokePersistent();
			foreach (Delegate call in Snapshot())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (Delegate call in Snapshot())
				((UnityAction<T0>)call)(arg0);
		}
	}
}
