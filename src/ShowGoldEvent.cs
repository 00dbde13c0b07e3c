using PelviRio;

/// <summary>
/// Asks the map to open the coin shop.
/// </summary>
public class ShowGoldEvent : CitrusGameEvent
{
    public ShowGoldEvent() : base() { }
}
