using PelviRio;

/// <summary>
/// Asks for the free skin offer.
/// </summary>
public class ShowFreeSkinEvent : CitrusGameEvent
{
    public ShowFreeSkinEvent() : base() { }
}
