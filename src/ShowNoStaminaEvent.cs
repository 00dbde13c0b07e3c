using PelviRio;

/// <summary>
/// Asks the map to show that no lives are left.
/// </summary>
public class ShowNoStaminaEvent : CitrusGameEvent
{
    public ShowNoStaminaEvent() : base() { }
}
