// Stand-in of FMOD Studio's low-level handles: event instances keep a playback state (started, stopped); no sound is played.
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

		/// <summary>Lets the instance be freed once it stops; the stand-in has nothing to free.</summary>
		public RESULT release()
		{
			return state == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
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
