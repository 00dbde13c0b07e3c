/*
 * Event type exposing one constant, HighlightZ, computed as -100 × 80 = -8000.
 */
using UnityEngine;
using PelviRio;


public class HighlightCharEvent : CitrusGameEvent 
{
	public const float HighlightZ = -100f * 80f;
}
