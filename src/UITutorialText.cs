/*
 * Event types for tutorial text and tracking; only the tracking update carries data, the puzzle
 * node passed to its constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelviRio;

public class TutorialTextStartEvent : CitrusGameEvent
{
}
public class TutorialTextEndEvent : CitrusGameEvent
{
}

public class TutorialShowEvent : CitrusGameEvent
{
}

public class TutorialSkipEvent : CitrusGameEvent
{
}

public class UpdateTutorialTrackingEvent : CitrusGameEvent
{
    public PuzzleNode trackingNode;
    public UpdateTutorialTrackingEvent(PuzzleNode node)
    {
        trackingNode = node;
    }
}
