/*
 * Empty event type with no payload, derived from CitrusGameEvent.
 */
using UnityEngine;

using PelviRio;
public class MapRewardCollectFinishEvent : CitrusGameEvent
{
}
