/*
 * Asks listeners to hide the like button, with an optional duration.
 */
using UnityEngine;
using PelviRio;

public class HideFaceBookLikeButtonEvent : CitrusGameEvent {

	public float _duration;

	public HideFaceBookLikeButtonEvent (float duration = 0f)
	{
		_duration = duration;
	}
}
