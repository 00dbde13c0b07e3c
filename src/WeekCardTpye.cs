/// <summary>
/// Values of UserStatusManager.GetWeeklyCardType(); normal (1) reads the first card tick.
/// </summary>
public enum WeekCardTpye
{
    normal = 1,
}
