using PelviRio;

/// <summary>
/// Asks the title screen to open the feedback view.
/// </summary>
public class ShowFeedbackEvent : CitrusGameEvent
{
    public ShowFeedbackEvent() : base() { }
}
