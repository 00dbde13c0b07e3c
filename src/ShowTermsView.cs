/*
 * Game event with no fields; listeners react to its type alone.
 */
using UnityEngine;
using PelviRio;

public class ShowTermsView : CitrusGameEvent {
	public ShowTermsView() {
	}
}
