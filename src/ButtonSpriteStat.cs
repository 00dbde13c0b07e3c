/// <summary>
/// Index of a button state's sprite, in the order of Unity's button transition states.
/// </summary>
public enum ButtonSpriteStat
{
    normal = 0,
    highlighted = 1,
    pressed = 2,
    disabled = 3,
}
