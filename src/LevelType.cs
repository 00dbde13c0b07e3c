/// <summary>
/// Values of GameLevelManager.SpecialLevel: a main level, a sunflower event level, a medal
/// ("chick") event level.
/// </summary>
public enum LevelType
{
    Normal = 0,
    Sunflower = 1,
    Ticket = 2,
}
