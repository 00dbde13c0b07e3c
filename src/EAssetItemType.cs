/// <summary>
/// Item table types of rewardable assets; a pet skin is an ally item.
/// </summary>
public enum EAssetItemType
{
    PetSkin = GameDataTypes.ItemType.Ally,
}
