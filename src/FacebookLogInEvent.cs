/*
 * Event type with no data of its own, derived from CitrusGameEvent.
 */
using UnityEngine;

using PelviRio;

public class FacebookLogInEvent : CitrusGameEvent{

	public FacebookLogInEvent () {
	}
	
}
