/*
 * Event with no data; UIRestoreLifeView handles it by calling Setup(true).
 */
using UnityEngine;
using PelviRio;

public class AdRestoreLifeEarlyFinishEvent : CitrusGameEvent
{
    public AdRestoreLifeEarlyFinishEvent() : base() { }
}
