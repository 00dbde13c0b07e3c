using PelviRio;

/// <summary>
/// Raised when the gem shop's rewarded video ends.
/// </summary>
public class AdCoinShopFinishEvent : CitrusGameEvent
{
    public AdCoinShopFinishEvent() : base() { }
}
