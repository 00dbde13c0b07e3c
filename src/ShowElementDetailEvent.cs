using PelviRio;

/// <summary>
/// Asks the map to open the element detail view.
/// </summary>
public class ShowElementDetailEvent : CitrusGameEvent
{
    public ShowElementDetailEvent() : base() { }
}
