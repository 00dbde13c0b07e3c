using PelviRio;

/// <summary>
/// Raised when the coin shop closes.
/// </summary>
public class GoldViewPostCloseEvent : CitrusGameEvent
{
    public GoldViewPostCloseEvent() : base() { }
}
