/// <summary>
/// Keys into GameArrayManager.ArrayDic that GameArrayManager.ArrayIndex does not name; they use
/// its unused keys 13 and 14.
/// </summary>
public static class ArrayType
{
    // The +5 moves price for each use in a level.
    public const int PlusFiveCost = 13;
    // The first value is the level from which the star pack is offered.
    public const int StarPack = 14;
}
