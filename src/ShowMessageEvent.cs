using PelviRio;

/// <summary>
/// Asks the current scene to show a message: a localisation term, with an extra value for it.
/// </summary>
public class ShowMessageEvent : CitrusGameEvent
{
    public string message;
    public string extra;

    public ShowMessageEvent(string message, string extra = null) : base()
    {
        this.message = message;
        this.extra = extra;
    }
}
