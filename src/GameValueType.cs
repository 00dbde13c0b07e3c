/// <summary>
/// Value table ids under other names; they are GameValueManager.ValueID values.
/// </summary>
public static class GameValueType
{
    public const int STAMINA_MAX = (int)GameValueManager.ValueID.StaminaLimit;
    public const int STAMINA_COST = (int)GameValueManager.ValueID.StaminaCostPerLevel;
    public const int ClawMachiineFreeTime = (int)GameValueManager.ValueID.FreeClawDailyCount;
    public const int ClawMachineFreeDuration = (int)GameValueManager.ValueID.FreeClawDailyInterval;
    public const int TotalNumbers = (int)GameValueManager.ValueID.MaxLevelCount;
}
