/*
 * Event with no data; UIRestoreLifeView raises it after closes that were not manual.
 */
using UnityEngine;
using PelviRio;

public class RestoreLifePostCloseEvent : CitrusGameEvent
{
    public RestoreLifePostCloseEvent() : base() { }
}
