/// <summary>
/// Item ids of the resources whose running out is reported.
/// </summary>
public enum EResourceType
{
    Diamont = UserItemManager.diamondId,
    Hammer = UserItemManager.hammerId,
}
