using PelviRio;

/// <summary>
/// Raised when the gem shop closes, so the view that opened it can resume.
/// </summary>
public class DiamondViewPostCloseEvent : CitrusGameEvent
{
    public DiamondViewPostCloseEvent() : base() { }
}
