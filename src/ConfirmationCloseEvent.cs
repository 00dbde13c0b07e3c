using PelviRio;

/// <summary>
/// Raised when a confirmation view closes.
/// </summary>
public class ConfirmationCloseEvent : CitrusGameEvent
{
    public ConfirmationCloseEvent() : base() { }
}
