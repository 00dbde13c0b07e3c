/// <summary>
/// Item table Type values; an ally piece is a character item whose Value is the character id.
/// </summary>
public enum Item_SubType
{
    ALLY_PIECE = ItemType.ItemType_Char,
}
