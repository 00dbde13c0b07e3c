using PelviRio;

/// <summary>
/// Asks the team cells to hide their kick buttons, except the one at index (-1: all).
/// </summary>
public class ClearKickButtonEvent : CitrusGameEvent
{
    public int index;

    public ClearKickButtonEvent(int index) : base()
    {
        this.index = index;
    }
}
