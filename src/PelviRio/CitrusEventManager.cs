using System;
using System.Collections.Generic;

namespace PelviRio
{
	/// <summary>
	/// Base of every game event sent through CitrusEventManager.
	/// </summary>
	public class CitrusGameEvent
	{
		public CitrusGameEvent()
		{
		}
	}

	/// <summary>
	/// The game's event bus. An event reaches the listeners of its own type; a listener added with
	/// the flag set replaces the one added with it before for that type, so that only the latest
	/// hears (each skill act listens for the cast it starts, and a cancelled act must not).
	/// </summary>
	public class CitrusEventManager
	{
		public delegate void EventDelegate<T>(T e) where T : CitrusGameEvent;

		class Listener
		{
			public Delegate handler;
			public Action<CitrusGameEvent> invoke;
			public bool latestOnly;
		}

		static CitrusEventManager sInstance;
		readonly Dictionary<Type, List<Listener>> mListeners = new Dictionary<Type, List<Listener>>();

		public static CitrusEventManager instance
		{
			get
			{
				if (sInstance == null)
					sInstance = new CitrusEventManager();
				return sInstance;
			}
		}

		public void AddListener<T>(EventDelegate<T> handler, bool latestOnly = false) where T : CitrusGameEvent
		{
			List<Listener> list;
			if (!mListeners.TryGetValue(typeof(T), out list))
			{
				list = new List<Listener>();
				mListeners.Add(typeof(T), list);
			}
			if (list.Exists(l => l.handler.Equals(handler)))
				return;
			if (latestOnly)
				list.RemoveAll(l => l.latestOnly);
			list.Add(new Listener { handler = handler, invoke = e => handler((T)e), latestOnly = latestOnly });
		}

		public void RemoveListener<T>(EventDelegate<T> handler) where T : CitrusGameEvent
		{
			List<Listener> list;
			if (mListeners.TryGetValue(typeof(T), out list))
				list.RemoveAll(l => l.handler.Equals(handler));
		}

		public void Raise(CitrusGameEvent e)
		{
			List<Listener> list;
			if (!mListeners.TryGetValue(e.GetType(), out list))
				return;
			foreach (Listener l in list.ToArray())
				l.invoke(e);
		}

		public void Raise<T>(T e) where T : CitrusGameEvent
		{
			Raise((CitrusGameEvent)e);
		}
	}
}
