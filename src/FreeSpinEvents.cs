/*
 * Declares two empty event types, FreeSpinEvent and FreeSpinCloseEvent, for use with
 * CitrusEventManager.
 */
using UnityEngine;

using PelviRio;

public class FreeSpinEvent : CitrusGameEvent {
}

public class FreeSpinCloseEvent : CitrusGameEvent
{
}
