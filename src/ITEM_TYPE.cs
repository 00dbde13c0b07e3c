/// <summary>
/// Item ids under the debug panel's names; they are the UserItemManager ids.
/// </summary>
public static class ITEM_TYPE
{
    public const int ITEM_GOLD = UserItemManager.goldId;
    public const int ITEM_DIAMOND = UserItemManager.diamondId;
    public const int ITEM_STAMINA = UserItemManager.staminaId;
    // The skin coins.
    public const int ITEM_COIN = UserItemManager.skinCoinId;
}
