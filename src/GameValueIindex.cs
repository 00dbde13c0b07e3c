/// <summary>
/// Value table ids under other names; they are GameValueManager.ValueID values.
/// </summary>
public static class GameValueIindex
{
    public const int FB_LIKE = (int)GameValueManager.ValueID.LikeToggle;
}
