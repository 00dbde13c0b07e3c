/// <summary>
/// Value table ids of the +5 moves prices; they are GameValueManager.ValueID values.
/// </summary>
public enum GameValueFlag
{
    plus_five_diamond_cost = (int)GameValueManager.ValueID.PlusFiveDiamondCost,
    plus_five_discount_cost = (int)GameValueManager.ValueID.PlusFiveDiamondCostDiscount,
}
