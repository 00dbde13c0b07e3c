/// <summary>
/// Item ids. Gold is the currency in the top bar that pays for lives, medals and tickets: the
/// diamonds item, shown to players as coins. Limited is the unlimited-lives reward.
/// </summary>
public enum eItemID
{
    Gold = UserItemManager.diamondId,
    Love = UserItemManager.loveId,
    Stamina = UserItemManager.staminaId,
    Limited = UserItemManager.infiniteId,
}
