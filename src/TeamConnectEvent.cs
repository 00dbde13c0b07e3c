using PelviRio;

/// <summary>
/// Raised when the team connection changes.
/// </summary>
public class TeamConnectEvent : CitrusGameEvent
{
    public TeamConnectEvent() : base() { }
}
