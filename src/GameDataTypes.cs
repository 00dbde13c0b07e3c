/// <summary>
/// Item type ids of the item table as the inventory compares them. An ally's type less AllyStack is the
/// exchange kind that TryToExchangeOrAdd reports (2 for an ally, 3 for its pieces).
/// </summary>
public static class GameDataTypes
{
    public static class ItemType
    {
        public const int AllyStack = 4;
        public const int Ally = 6;
        public const int AllyPiece = 7;
    }
}
