/*
 * Empty game event; the sound manager resumes background music on it.
 */
using PelviRio;

public class ResumeBGMEvent : CitrusGameEvent
{
    public ResumeBGMEvent()
    {
    }
}
