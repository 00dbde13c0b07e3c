/// <summary>
/// Item ids under UserItemManager's names.
/// </summary>
public enum UserItemId
{
    Diamond = UserItemManager.diamondId,
}
