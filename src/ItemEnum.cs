/// <summary>
/// Item ids; Stamina and LIFE are both the lives item.
/// </summary>
public enum ItemEnum
{
    Diamond = UserItemManager.diamondId,
    Stamina = UserItemManager.staminaId,
    LIFE = UserItemManager.staminaId,
}
