using PelviRio;

/// <summary>
/// Raised when a store purchase starts.
/// </summary>
public class StartPurchaseEvent : CitrusGameEvent
{
    public StartPurchaseEvent() : base() { }
}
