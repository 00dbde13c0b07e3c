/*
 * Event with no data; UIResourceTopMenu replays its life-fill effect if that effect is armed.
 */
using UnityEngine;
using PelviRio;

public class RefillLifeEvent : CitrusGameEvent
{
    public RefillLifeEvent(): base() { }
}
