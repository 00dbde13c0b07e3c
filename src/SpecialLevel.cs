/// <summary>
/// Values of GameLevelManager.SpecialLevel; chick_candy is the medal event.
/// </summary>
public enum SpecialLevel
{
    chick_candy = (int)LevelType.Ticket,
}
