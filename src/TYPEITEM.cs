/// <summary>
/// Item ids; Life is the lives item.
/// </summary>
public enum TYPEITEM
{
    Life = UserItemManager.staminaId,
}
