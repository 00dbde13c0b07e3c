/*
 * Event with no data, raised and listened for through the CitrusEventManager.
 */
using UnityEngine;


public class RightColumnHideEvent : PelviRio.CitrusGameEvent
{
    public RightColumnHideEvent() : base() { }
}
