/*
 * Event with no data, raised and listened for through the CitrusEventManager.
 */
using UnityEngine;
using PelviRio;

public class AdRestoreTicketEarlyFinishEvent : CitrusGameEvent
{
    public AdRestoreTicketEarlyFinishEvent() : base() { }
}
