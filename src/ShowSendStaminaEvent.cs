using PelviRio;

/// <summary>
/// Asks the map to open the view that sends lives to friends.
/// </summary>
public class ShowSendStaminaEvent : CitrusGameEvent
{
    public ShowSendStaminaEvent() : base() { }
}
