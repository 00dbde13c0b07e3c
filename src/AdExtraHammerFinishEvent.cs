/*
 * An empty event type with no fields; raising it signals by type alone.
 */
using PelviRio;

public class AdExtraHammerFinishEvent : CitrusGameEvent
{
}
