/*
 * Event with no data; UIRestoreLifeView closes itself when this is raised.
 */
using UnityEngine;
using PelviRio;

public class AdRestoreLifeFinishEvent : CitrusGameEvent
{
    public AdRestoreLifeFinishEvent() : base() { }
}
