using PelviRio;

/// <summary>
/// Raised when bought gems are granted; bUnlimited is set when the purchase also gave unlimited lives.
/// </summary>
public class DiamondPurchaseSucceedEvent : CitrusGameEvent
{
    public bool bUnlimited;
    public int purchasePrice;

    public DiamondPurchaseSucceedEvent(bool bUnlimited, int purchasePrice) : base()
    {
        this.bUnlimited = bUnlimited;
        this.purchasePrice = purchasePrice;
    }
}
