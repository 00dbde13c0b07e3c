// Stand-in of FMOD Studio's low-level handles: event instances keep a playback state (started, stopped) and their event lists them until they are freed; no sound is played.
using System.Collections.Generic;

namespace FMOD
{
	public enum RESULT
	{
		OK,
		ERR_INVALID_HANDLE,
	}
}

namespace FMOD.Studio
{
	public enum PLAYBACK_STATE
	{
		PLAYING,
		STOPPED,
		STOPPING,
	}

	public enum STOP_MODE
	{
		ALLOWFADEOUT,
		IMMEDIATE,
	}

	/// <summary>
	/// A handle to an event instance: copies share one state. The default value is an invalid
	/// handle that reports STOPPED. start makes it PLAYING until stop; stop ends at once (there is
	/// no fade to wait for).
	/// </summary>
	public struct EventInstance
	{
		sealed class State
		{
			internal string path;
			internal PLAYBACK_STATE playback = PLAYBACK_STATE.STOPPED;
			internal bool released;
		}

		readonly State state;

		EventInstance(State state)
		{
			this.state = state;
		}

		internal static EventInstance Create(string path)
		{
			return new EventInstance(new State { path = path });
		}

		internal bool isValid()
		{
			return state != null;
		}

		public RESULT start()
		{
			if (state == null)
				return RESULT.ERR_INVALID_HANDLE;
			state.playback = PLAYBACK_STATE.PLAYING;
			return RESULT.OK;
		}

		public RESULT stop(STOP_MODE mode)
		{
			if (state == null)
				return RESULT.ERR_INVALID_HANDLE;
			state.playback = PLAYBACK_STATE.STOPPED;
			return RESULT.OK;
		}

		public RESULT getPlaybackState(out PLAYBACK_STATE playbackState)
		{
			if (state == null)
			{
				playbackState = PLAYBACK_STATE.STOPPED;
				return RESULT.ERR_INVALID_HANDLE;
			}
			playbackState = state.playback;
			return RESULT.OK;
		}

		/// <summary>Lets the instance be freed once it stops: its event no longer lists it then.</summary>
		public RESULT release()
		{
			if (state == null)
				return RESULT.ERR_INVALID_HANDLE;
			state.released = true;
			return RESULT.OK;
		}

		internal bool isFreed()
		{
			return state.released && state.playback == PLAYBACK_STATE.STOPPED;
		}
	}

	/// <summary>An event by its path: it makes the instances of it and lists those not yet freed.</summary>
	public struct EventDescription
	{
		readonly string path;
		readonly List<EventInstance> instances;

		internal EventDescription(string path)
		{
			this.path = path;
			instances = new List<EventInstance>();
		}

		internal EventInstance createInstance()
		{
			EventInstance instance = EventInstance.Create(path);
			instances.Add(instance);
			return instance;
		}

		public RESULT getInstanceList(out EventInstance[] array)
		{
			instances.RemoveAll(instance => instance.isFreed());
			array = instances.ToArray();
			return RESULT.OK;
		}
	}

	/// <summary>A mixer bus by path; it holds nothing else.</summary>
	public struct Bus
	{
		readonly string path;

		internal Bus(string path)
		{
			this.path = path;
		}
	}
}
