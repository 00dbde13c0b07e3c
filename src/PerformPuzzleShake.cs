/*
 * Event carrying the name of an animator trigger for shake views to fire.
 */
using UnityEngine;
using PelviRio;

public class PerformPuzzleShake : CitrusGameEvent
{
    public string trigger;

    public PerformPuzzleShake(string t)
    {
        trigger = t;
    }
}
