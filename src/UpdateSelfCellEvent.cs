using PelviRio;

/// <summary>
/// Raised when the player's own team cell must refresh.
/// </summary>
public class UpdateSelfCellEvent : CitrusGameEvent
{
    public UpdateSelfCellEvent() : base() { }
}
