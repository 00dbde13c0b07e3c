using PelviRio;

/// <summary>
/// Asks the team view to refresh its member panel.
/// </summary>
public class UpdateTeamPanelEvent : CitrusGameEvent
{
    public UpdateTeamPanelEvent() : base() { }
}
