public static class ConstantData
{
    /// <summary>
    /// Values of GameLevelManager.SpecialLevel that have their own art; special1 is the sunflower
    /// event.
    /// </summary>
    public enum eSpecialLevelIndex
    {
        special1 = (int)LevelType.Sunflower,
    }
}
