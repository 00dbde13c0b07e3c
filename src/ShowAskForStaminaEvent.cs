using PelviRio;

/// <summary>
/// Asks the map to open the view that asks friends for lives.
/// </summary>
public class ShowAskForStaminaEvent : CitrusGameEvent
{
    public ShowAskForStaminaEvent() : base() { }
}
