/*
 * Event telling a puzzle overlay whether to show, and which of its top, bottom and grid parts to
 * hide; every hide flag defaults to true.
 */
using UnityEngine;
using PelviRio;

public class PuzzleOverlayShowEvent : CitrusGameEvent
{
    public bool Show = false;
    public bool HideTop = true;
    public bool HideBottom = true;
    public bool HideGrid = true;

    public PuzzleOverlayShowEvent(bool show = false, bool hideTop = true, bool hideBottom = true, bool hideGrid = true)
    {
        Show = show;
        HideTop = hideTop;
        HideBottom = hideBottom;
        HideGrid = hideGrid;
    }
}
