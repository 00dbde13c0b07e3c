/// <summary>
/// Item ids (Money, Coin, Stamina) and the item table's Type values (ItemType_*, Chest). Money
/// and Coin are both the diamonds item, shown to players as coins.
/// </summary>
public static class ItemType
{
    public const int Money = UserItemManager.diamondId;
    public const int Coin = UserItemManager.diamondId;
    public const int Stamina = UserItemManager.staminaId;

    // Type 5 is a battle item such as the hammer, 6 a character piece whose Value is the
    // character id (UIAchievementCell reads the same values).
    public const int ItemType_Item = 5;
    public const int ItemType_Char = 6;
    public const int Chest = 8;
}
