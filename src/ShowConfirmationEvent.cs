using PelviRio;

/// <summary>
/// Asks the current scene to show the confirmation popup: its text, what Yes does, and which
/// kind of confirmation it is.
/// </summary>
public class ShowConfirmationEvent : CitrusGameEvent
{
    public string info;
    public Callback yesCallback;
    public UIConfirmation.Type type;

    public ShowConfirmationEvent(string info, Callback yesCallback, UIConfirmation.Type type = UIConfirmation.Type.Default) : base()
    {
        this.info = info;
        this.yesCallback = yesCallback;
        this.type = type;
    }
}
