/*
 * Declares UpdateLevelEvent, an empty CitrusGameEvent that carries no data.
 */
using UnityEngine;
using PelviRio;

#region Update Level Event
public class UpdateLevelEvent : CitrusGameEvent
{
    public UpdateLevelEvent()
    {
    }
}
#endregion
