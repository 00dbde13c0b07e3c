using PelviRio;

/// <summary>
/// Asks the team view to refresh its chat panel.
/// </summary>
public class UpdateChatPanelEvent : CitrusGameEvent
{
    public UpdateChatPanelEvent() : base() { }
}
