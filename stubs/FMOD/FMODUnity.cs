// Stand-in of FMOD's Unity integration: RuntimeManager hands out silent event instances and StudioEventEmitter tracks whether it plays and its parameters.
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
	/// <summary>Marks a string field as an FMOD event path.</summary>
	public class EventRefAttribute : PropertyAttribute
	{
	}

	[System.Serializable]
	public class ParamRef
	{
		public string Name;
		public float Value;
	}

	public class RuntimeManager : MonoBehaviour
	{
		static readonly Dictionary<string, EventDescription> descriptions = new Dictionary<string, EventDescription>();

		/// <summary>A new stopped instance of the event at that path; no bank is needed.</summary>
		public static EventInstance CreateInstance(string path)
		{
			return GetEventDescription(path).createInstance();
		}

		/// <summary>The event at that path, which knows the instances made of it.</summary>
		public static EventDescription GetEventDescription(string path)
		{
			EventDescription description;
			if (!descriptions.TryGetValue(path, out description))
				descriptions[path] = description = new EventDescription(path);
			return description;
		}

		public static Bus GetBus(string path)
		{
			return new Bus(path);
		}
	}

	public class StudioEventEmitter : MonoBehaviour
	{
		[EventRef]
		public string Event = "";
		public ParamRef[] Params = new ParamRef[0];

		EventInstance instance;
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		/// <summary>Starts the event (creating its instance on first use); nothing without an event path.</summary>
		public void Play()
		{
			if (string.IsNullOrEmpty(Event))
				return;
			if (!instance.isValid())
				instance = RuntimeManager.CreateInstance(Event);
			instance.start();
		}

		public void Stop()
		{
			instance.stop(STOP_MODE.ALLOWFADEOUT);
		}

		public bool IsPlaying()
		{
			PLAYBACK_STATE state;
			instance.getPlaybackState(out state);
			return state == PLAYBACK_STATE.PLAYING;
		}

		/// <summary>Keeps the value under that name; Params is left as it is.</summary>
		public void SetParameter(string name, float value)
		{
			parameters[name] = value;
		}

		void OnDestroy()
		{
			Stop();
		}
	}
}
