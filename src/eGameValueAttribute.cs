/// <summary>
/// Value table ids of the lives popup; they are GameValueManager.ValueID values. The "_old" ids
/// (and clearLevel) are the rewarded-ad limits for players who never paid (AdStamina*1), the
/// others those for payers (AdStamina*2).
/// </summary>
public enum eGameValueAttribute
{
    stamina_full = (int)GameValueManager.ValueID.StaminaLimit,
    adMinute_buyLife = (int)GameValueManager.ValueID.DiamondCostPerStamina,

    userCondition_adEnergy_userIAPvalue_old = (int)GameValueManager.ValueID.AdStaminaIAPValue1,
    userCondition_adEnergy_clearLevel = (int)GameValueManager.ValueID.AdStaminaLevel1,
    userCondition_adEnergy_accumulateLogin_old = (int)GameValueManager.ValueID.AdStaminaDays1,
    userCondition_adEnergy_stopAds_timer_old = (int)GameValueManager.ValueID.AdStaminaCount1,
    adMinute_watchAds_old = (int)GameValueManager.ValueID.AdStaminaCD1,

    userCondition_adEnergy_userIAPvalue = (int)GameValueManager.ValueID.AdStaminaIAPValue2,
    userCondition_adEnergy_clearLevel_v2 = (int)GameValueManager.ValueID.AdStaminaLevel2,
    userCondition_adEnergy_accumulateLogin = (int)GameValueManager.ValueID.AdStaminaDays2,
    userCondition_adEnergy_stopAds_timer = (int)GameValueManager.ValueID.AdStaminaCount2,
    adMinute_watchAds = (int)GameValueManager.ValueID.AdStaminaCD2,
}
