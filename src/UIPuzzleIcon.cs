/*
 * Declares the events that mark the start and end of an icon move.
 */
using UnityEngine;
using PelviRio;
using DG.Tweening;

public class IconMoveStartEvent : CitrusGameEvent
{

}
	
public class IconMoveFinishEvent : CitrusGameEvent
{

}
