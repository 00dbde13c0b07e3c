/// <summary>
/// Value table ids under the map's names; they are GameValueManager.ValueID values.
/// </summary>
public enum GameValueEnum
{
    StaminaRecoverySecond = (int)GameValueManager.ValueID.StaminaRecover,
    StaminaMax = (int)GameValueManager.ValueID.StaminaLimit,
    MapAdDailyMaxCount = (int)GameValueManager.ValueID.MapAdMax,
    MapAdPauseMinute = (int)GameValueManager.ValueID.MapAdDuration,
    MapAdDiamond = (int)GameValueManager.ValueID.MapAdBonusDiamond,
    ClawMachineGateLv = (int)GameValueManager.ValueID.ClawAvailableLevel,
}
