/*
 * Event with no data; UIResourceTopMenu refreshes its diamond text and sale badge.
 */
using UnityEngine;


public class ResourceUpdateEvent : PelviRio.CitrusGameEvent
{
    public ResourceUpdateEvent() : base() { }
}
