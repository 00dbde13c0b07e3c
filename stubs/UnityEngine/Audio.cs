// Stand-in of Unity's audio: AudioClip and AudioSource keep their settings and play state; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		[SerializeField]
		float mLength = 0f;

		/// <summary>A blank clip, the placeholder for a missing one.</summary>
		AudioClip()
		{
		}

		/// <summary>Seconds the clip lasts (0 for a blank clip).</summary>
		public float length
		{
			get { return mLength; }
		}
	}

	/// <summary>
	/// Plays nothing. It is playing from Play until Stop while the clip loops, or for the clip's length (game
	/// time) when it does not; only while it is active and enabled.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip mClip;
		[SerializeField]
		bool mLoop;
		[SerializeField]
		float mVolume = 1f;
		bool playing;
		float endTime;

		public AudioClip clip
		{
			get { return mClip; }
			set { mClip = value; }
		}

		public bool loop
		{
			get { return mLoop; }
			set { mLoop = value; }
		}

		public float volume
		{
			get { return mVolume; }
			set { mVolume = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get
			{
				if (!playing || !isActiveAndEnabled)
					return false;
				return mLoop && mClip != null || Time.time < endTime;
			}
		}

		public void Play()
		{
			playing = true;
			endTime = Time.time + (mClip != null ? mClip.length : 0f);
		}

		/// <summary>Plays the clip once over whatever is playing; the source counts as playing until it ends.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				return;
			if (!isPlaying)
			{
				playing = true;
				endTime = Time.time;
			}
			endTime = Mathf.Max(endTime, Time.time + clip.length);
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
