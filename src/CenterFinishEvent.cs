/*
 * Game event that carries a child index given at construction.
 */
using PelviRio;

public class CenterFinishEvent : CitrusGameEvent
{
    public int childIndex;
    public CenterFinishEvent(int index)
    {
        childIndex = index;
    }
}
