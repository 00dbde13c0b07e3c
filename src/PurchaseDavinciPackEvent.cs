using PelviRio;

/// <summary>
/// Raised when the pack sale purchase is granted.
/// </summary>
public class PurchaseDavinciPackEvent : CitrusGameEvent
{
    public PurchaseDavinciPackEvent() : base() { }
}
