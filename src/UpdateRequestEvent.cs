using PelviRio;

/// <summary>
/// Raised when the team's join requests change.
/// </summary>
public class UpdateRequestEvent : CitrusGameEvent
{
    public UpdateRequestEvent() : base() { }
}
