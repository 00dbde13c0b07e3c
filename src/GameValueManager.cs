/*
 * Lazily created singleton over the integer value table, with ValueID naming each row key.
 * GetValue and GetIntValue look a row up by id. A missing id logs a prompt and falls back, to row
 * 0 for GetValue and to -9999 for GetIntValue. ObjectScore maps a puzzle target type to the score
 * row used for it, reading through GetValue.
 */
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;

public class GameValueManager
{
    /// <summary>
    /// Casting a member to int gives the row key passed to GetValue and GetIntValue, so each member
    /// must keep its number or it will read a different row.
    /// </summary>
    public enum ValueID
    {
        None = -1,
        Stamina = 0,
        Gold = 1,
        Diamond = 2,
        StaminaRecover = 3,
        NomalScore = 4,
        EggScore = 5,
        SpiceScore = 6,
        DirtyScore = 7,
        CakeScore = 8,
        IceScore = 9,
        StaminaRecoverNum = 10,
        StaminaLimit = 11,
        RandomTaskGapMinutes = 12,
        MagicRecover = 13,
        MagicRecoverNum = 14,
        LockedColoredScore = 15,
        PoppenByItemScore = 16,
        MoleScore = 17,
        ItemLineScore = 18,
        ItemAreaScore = 19,
        ItemAllScore = 20,
        ItemLineLineScore = 21,
        ItemLineAreaScore = 22,
        ItemLineAllScore = 23,
        ItemAreaAreaScore = 24,
        ItemAreaAllScore = 25,
        ItemAllAllScore = 26,
        /// <summary>
        /// The four kitchen unlock costs use consecutive keys, one for each kitchen from 1 to 4.
        /// </summary>
        UnlockKitchen1Cost = 27,
        UnlockKitchen2Cost = 28,
        UnlockKitchen3Cost = 29,
        UnlockKitchen4Cost = 30,
        StoreLimitAddNum = 31,
        StoreLimit = 32,
        UnlockKitchenInitNum = 33,
        StaminaCostPerLevel = 34,
        UnlimitedStaminaDuration = 35,
        DiamondCostPerStamina = 36,
        /// <summary>
        /// Keys 37 to 48 form four triples of count, time and level, one triple for each ad reward
        /// in its WithPurchase and NoPurchase variants.
        /// </summary>
        AdPlusFiveCountWithPurchase = 37,
        AdPlusFiveTimeWithPurchase = 38,
        AdPlusFiveLevelWithPurchase = 39,
        AdPlusFiveCountNoPurchase = 40,
        AdPlusFiveTimeNoPurchase = 41,
        AdPlusFiveLevelNoPurchase = 42,
        AdFreeSkinCountWithPurchase = 43,
        AdFreeSkinTimeWithPurchase = 44,
        AdFreeSkinLevelWithPurchase = 45,
        AdFreeSkinCountNoPurchase = 46,
        AdFreeSkinTimeNoPurchase = 47,
        AdFreeSkinLevelNoPurchase = 48,
        PlusFiveDiamondCost = 49,
        FacebookReward = 50,
        MapAdMax = 51,
        MapAdDuration = 52,
        MapAdBonusDiamond = 53,
        MapAdBonusGold = 54,
        ReceiveStaminaMax = 55,
        RatingBonus = 56,
        UnlockPlanetPrice = 57,
        FirstStarterPackLevel = 58,
        StarterPackPopupMax = 59,
        PlusFiveDiamondCostDiscount = 60,
        ShareStartLevel = 61,
        ShareLevelInterval = 62,
        FreeClawDailyCount = 63,
		FreeClawDailyInterval = 64,
		PaidClawPrice = 65,
		ClawAvailableLevel = 66,
        SkinCouponMax = 67,
        InterstitialLevelMin = 68,
        InterstitialTimeInterval = 69,
        ClawPopupMinLevel = 70,
        FreeStaminaDailyMax = 71,
        FreeStaminaInterval = 72,
        LevelAchievementNumber = 73,
        BoosterMinLevel = 74,
        UnlockWaitHours = 75,
        LoginBonusStartLevel = 76,
		/// <summary>
		/// Each ad placement takes five consecutive keys in a fixed order: IAP value, level, days,
		/// count and cooldown. The AdCoinShop, both AdStamina, both AdFail and the AdInter blocks
		/// all follow this order.
		/// </summary>
		AdCoinShopIAPValue = 77,
		AdCoinShopLevel = 78,
		AdCoinShopDays = 79,
		AdCoinShopCount = 80,
		AdCoinShopCD = 81,
		AdStaminaIAPValue1 = 82,
		AdStaminaLevel1 = 83,
		AdStaminaDays1 = 84,
		AdStaminaCount1 = 85,
		AdStaminaCD1 = 86,
		AdStaminaIAPValue2 = 87,
		AdStaminaLevel2 = 88,
		AdStaminaDays2 = 89,
		AdStaminaCount2 = 90,
		AdStaminaCD2 = 91,
		AdFailIAPValue1 = 92,
		AdFailLevel1 = 93,
		AdFailDays1 = 94,
		AdFailCount1 = 95,
		AdFailCD1 = 96,
		AdFailIAPValue2 = 97,
		AdFailLevel2 = 98,
		AdFailDays2 = 99,
		AdFailCount2 = 100,
		AdFailCD2 = 101,
		AdOutOfLife = 102,
		AdFailCount = 103,
		AdInterIAPValue = 104,
		AdInterLevel = 105,
		AdInterDays = 106,
		AdInterCount = 107,
		AdInterCD = 108,
		MaxLevelCount = 109,
        CoinLargeRewardMin = 110,
        CoinLargeRewardMax = 111,
        CoinSmallRewardMin = 112,
        CoinSmallRewardMax = 113,
        SpecialLevelRequirement = 114,
        LikeToggle = 115,
        HomeInAdInter = 116,
        AdCoinShopCount2 = 117,
        BannerStart = 118,
        CellABTest = 119,
    }

    // The map's gain-animation target slot shared by item ids above 100.
    public const int WORDS_ITEM_ID = 7;

    private static GameValueManager sSelf;
    private static string SchemaValue = "value";
    public Dictionary<int, GameDataManager.IDataWrapper> ValueDic;

    /// <summary>
    /// Init runs right after construction on first access, so the table is registered before
    /// ValueDic is read.
    /// </summary>
    public static GameValueManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameValueManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }
    protected void Init()
    {
        // Registers the table with its row and wrapper types, then fetches the map under the same
        // key.
        GameDataManager.Instance.AddDataMap<GDEvalueData, GameDataValue>(SchemaValue);
        ValueDic = GameDataManager.Instance.GetDataMap(SchemaValue);
    }

    /// <summary>
    /// A missing id returns row 0, the Stamina row, in place of the requested one, so row 0 must
    /// exist or the fallback itself throws.
    /// </summary>
    public GameDataValue GetValue(int id)
    {
        if (ValueDic.ContainsKey(id))
        {
            return ValueDic[id] as GameDataValue;
        }
        GameDebug.Log("Please Update Your Value Table");
        return ValueDic[0] as GameDataValue;
    }

    /// <summary>
    /// Returns -9999 for a missing id instead of throwing, so callers can compare against that
    /// value.
    /// </summary>
    public int GetIntValue(int id)
    {
        if (ValueDic.ContainsKey(id))
        {
            return (ValueDic[id] as GameDataValue).Value;
        }
        GameDebug.Log("Please Update Your Value Table");
        return -9999;
    }

    /// <summary>
    /// The six colour types, Chocolate and Calabash all read key 4, which is ValueID.NomalScore;
    /// Pig and LockedPig share PoppenByItemScore. Example: ColoredCake reads key 15,
    /// LockedColoredScore.
    /// </summary>
    public int ObjectScore(GameMain.TargetType type)
    {
        switch (type)
        {
            case GameMain.TargetType.Blue:
            case GameMain.TargetType.Green:
            case GameMain.TargetType.Purple:
            case GameMain.TargetType.Red:
            case GameMain.TargetType.Yellow:
            case GameMain.TargetType.Orange:
                return GetValue(4).Value;
            case GameMain.TargetType.Chocolate:
            case GameMain.TargetType.Calabash:
                return GetValue(4).Value;
            case GameMain.TargetType.Spice:
            case GameMain.TargetType.Spice2:
            case GameMain.TargetType.Spice3:
            case GameMain.TargetType.Spice4:
                // All four spice levels share one score row.
                return GetValue((int)ValueID.SpiceScore).Value;
            case GameMain.TargetType.Ice:
                return GetValue((int)ValueID.IceScore).Value;
            case GameMain.TargetType.Egg:
                return GetValue((int)ValueID.EggScore).Value;
            case GameMain.TargetType.Dirty:
                return GetValue((int)ValueID.DirtyScore).Value;
            case GameMain.TargetType.Cake:
                return GetValue((int)ValueID.CakeScore).Value;
            case GameMain.TargetType.ColoredCake:
                return GetValue((int)ValueID.LockedColoredScore).Value;
            case GameMain.TargetType.Pig:
                return GetValue((int)ValueID.PoppenByItemScore).Value;
            case GameMain.TargetType.LockedPig:
                return GetValue((int)ValueID.PoppenByItemScore).Value;
            case GameMain.TargetType.Mole:
                return GetValue((int)ValueID.MoleScore).Value;
            // Only the single-item score keys 18 to 20 are read here.
            case GameMain.TargetType.ItemHV:
                return GetValue((int)ValueID.ItemLineScore).Value;
            case GameMain.TargetType.ItemArea:
                return GetValue((int)ValueID.ItemAreaScore).Value;
            case GameMain.TargetType.ItemAll:
                return GetValue((int)ValueID.ItemAllScore).Value;
            default:
                // Target types not listed above score 0 without reading the table.
                return 0;
        }
        
    }
    
}
