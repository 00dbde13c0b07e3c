using PelviRio;

/// <summary>
/// Asks the team view to refresh its rewards panel.
/// </summary>
public class UpdateRewardsPanelEvent : CitrusGameEvent
{
    public UpdateRewardsPanelEvent() : base() { }
}
