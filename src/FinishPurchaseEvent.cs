using PelviRio;

/// <summary>
/// Raised when a store purchase ends, paid or not.
/// </summary>
public class FinishPurchaseEvent : CitrusGameEvent
{
    public FinishPurchaseEvent() : base() { }
}
