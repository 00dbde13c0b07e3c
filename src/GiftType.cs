/// <summary>
/// Lists gift kinds: coins, hammers, lives, unlimited life, plus a member named error.
/// </summary>
public enum GiftType
{
	Coins, Hammers, Lives, UnlimitedLive, error
}
