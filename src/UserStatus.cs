/*
 * Holds one user's persistent record. It has a fixed-length list of long values indexed by
 * StatusType, lists for tutorials, unlocks, achievements, rewards and themes, and identity and
 * settings strings. Persistence goes through the ES2 reader and writer, with each field under its
 * own tag. Read restores the fields whose tags exist, empties most missing lists, and pads a short
 * status list up to StatusType.Count. Reset rebuilds first-run values, with ResetStatus and
 * RefreshStatus supplying the non-zero status defaults. UserDataManager separately keeps the
 * level, ally and profile save objects for the current user behind a lazy singleton.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PelviRio;

/// <summary>
/// User data class.
/// </summary>
public class UserStatus : UserData
{
    /// <summary>
    /// Each member's value is its index in mStatus, and Count is the list length every user must
    /// have. RefreshStatus only appends slots, so new members belong just before Count. Inserting
    /// one earlier would shift every later saved value onto the wrong member.
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// -1 lies outside the list, so it must not be used as an index.
        /// </summary>
        None = -1,
        MainLevel,// 0
        UnlockWorld,// 1
        StarRewardID,//2
        StaminaTicks,//3
        MagicTicks,//4
        SavedCurrentTicks,//5
        ChallengeScore,//6
        KitchenUnlockIndex,//7
        KitchenStoreUnlockTimes,//8
        UpdateTicks,//9
        CurrentDay,//10
        UnlockLevel,//11
        TotalLifeSend,// 12
        TotalLifeReceive,// 13
        TotalUnlockSend,// 14
        UnlimitedStaminaTicks,// 15
        TotalIAP,// 16
        TotalPlusFiveAdSeen,// 17
        PlusFiveAdTicks,// 18
        TotalFreeSkinAdSeen,// 19
        FreeSkinAdTicks,// 20
        MusicToggle,// 21
        SoundToggle,// 22
        NotificationToggle,// 23
        TotalMapAdSeen,// 24
        MapAdTicks,// 25
        CurrentMonth,// 26
        CurrentYear,// 27
        FacebookRewardReceived,// 28
        PendingCoin,// 29
        PendingDiamond,// 30
        UpdateUserInfoInRank,// 31
        FeedbackTimes,// 32
        FeedbackTimesDaily,// 33
        SessionCount,// 34
        RatingMaxLevel,// 35
        RatingTime,// 36
        RatingReward,// 37
        SkinUses,// 38
        ConsecutiveLogin,// 39
        LastLoginTime,// 40
        LastUsedCharId,// 41
        ABTestId, // 42
        RegisterDate,// 43
        StarterPackReceived,// 44
        AccumulateLogin,// 45
        LastMapStatus,// 46
        LastVisitedLevel,// 47
        PurchaseDavinci,// 48
        StaminaTicksUTC,// 49
        StarterPackPopup,// 50
        StarterPackPopupCount,// 51
        PurchaseFailCount,// 52
        LastPurchaseFailCount,// 53
        PurchaseHotDeal,// 54
        LastUsedOwnedCharId,// 55
        ClawMachineTicks,// 56
        FreeClawMachineUsed,// 57
        UnfinishedClawRewardId,// 58
        DuplicateItemExchange,// 59
        DuplicateItemType,// 60
        TutorLottoryUsed,// 61
        HaveNewSkin,// 62
        LastInterstitialTicks,// 63
        ClawMachinePopup,// 64
        FreeStaminaCount,// 65
        FreeStaminaTicks,// 66
        LastDailyBonusDays, // 67
        TotalIAPValue, // 68
        AdCoinShopTime, //69
        AdCoinShopTick, //70
        AdFreeHammerTime, //71
        AdFreeHammerTick, //72
        AdFreeStaminaTime, //73
        AdFreeStaminaTick, //74
        OutOfLifeTime, //75
        TotalStaminaPurchaseTime, //76
        TotalStaminaIAPTime, //77
        TotalHammerPurchaseTime, //78
        TotalHammerIAPTime, //79
        TotalFailTime, //80
        LevelStartTick, //81
        AdInterTime, //82
        AdInterTick, //83
        LevelTrialTick, //84
        HalloweenEvent, //85
        FirstLoginYear, //86
        FirstLoginDay, //87
        TotalSessionToday, //88
        IntallTimeTick, //89
        FacebookBindTick, //90
        LastIAPTick, //91
        LastLoginTick,//92
        IAPMax, //93
        PlayCount, //94
        ClaimPackage3, //95
        ClaimPackage5, //96
        ClaimPackage7, //97
        LastPlayTick, //98
        ChristmasProgress, //99
        ChristmasTicket, //100
        ChristmasTick, //101
        ChristmasEvent, //102
        ChristmasAdTicket, //103
        ChristmasPurchasedTicket, //104
        TotalChallengeTime, //105
        EnterThemeTrigger, //106
        PurchaseWeeklyCardTick, //107
        WeeklyCardStatus, //108
        DoubleCoinStatus, //109
        ChristmasTreeStatus, //110
        CardRenewStatus, //111
        InterstitialImpression, //112
        TotalCoins, //113
        TotalHammers, //114
        TotalPlusSteps, //115
        TotalStamina, //116
        CardSaleNotif, //117
        CardSaleTick, //118
        TotalWeekly, //119
        LastThemeCount, //120
        LastThemeTimerId, //121
        LastSeenThemeId, //122
        NextPack, //123
        CatThemeNotifTimer, //124
        ThemeTriggerTotal, //125
        ThemeTriggerToday, //126
        FBLikeReward, //127
        FBLikeTime, //128
        TotalPlayCountBefore, //129
        TotalPlayCount, //130
        LevelModification, //131
        TotalRewardedStartTime, //132
        TotalRewardedEndTime, //133
        TotalInterCount, //134
        TotalInterTime, //135
        FailTimeToday, //136
        FailALotCount, //137
        FailPackageTimer, //138
        ValentinePackageCount, // 139
        LastWeekEndSaleTick, //140
        SunflowerProgress, //141
        SunflowerTotal, //142
        SunflowerTicket, //143
        LastEventTick, //144
        PurchaseCountToday, //145
        ChickProgress, //146
        ChickTicket, //147
        ChickStatus, //148
        ChickTick, //149
        TotalSpinCount, //150
        NoAdsPurchase, //151
        LastSubscriptionTick, //152
        SubscriptionInstantBonusTime, //153
        NoAdsNonConsume, //154
        WeeklyCardType, //155
        WeeklyCardTick2, //156
        WeeklyCardStatus2, //157
        AskLifeTick, //158
        MaxTeamMember, //159
        CurrentTeamMember, //160
        TeamHelps, //161
        TeamInvites, //162
        TeamReceives, //163
        ChickProgress2, //164
        ChickTicket2, //165
        ChickStatus2, //166
        ChickTick2, //167
        LastPackSaleId, //168
        LastPackSaleTick, //169
        StarterPackTime, //170
        Count,
    };

    /// <summary>
    /// GetFileName returns this as the save file name. It is static and not readonly, so assigning
    /// it changes the file for every instance.
    /// </summary>
    public static string SaveName = "UserStatus";

    /// <summary>
    /// Indexed by (int)StatusType. ResetStatus fills it to full length, and Read pads a shorter
    /// saved list; indexing before either has run can throw ArgumentOutOfRangeException.
    /// </summary>
    protected List<long> mStatus = new List<long>();
    protected List<long> mTutors = new List<long>();
    protected List<int> mAchievement = new List<int>();
    protected List<bool> mTeamReward = new List<bool>();
    protected List<long> mThemeTrialTimer = new List<long>();
    protected List<int> mDoubleCoin = new List<int>();
    protected List<int> mComic = new List<int>();
    protected List<int> mUnlock = new List<int>();
    protected List<int> mMapRewardCollection = new List<int>();
    protected List<string> mObtainedThemes = new List<string>();
    protected List<int> mObtainedThemeIndex = new List<int>();
    protected HashSet<string> mFacebookLike = new HashSet<string>();
    protected string mInstallsSources = string.Empty;
    protected string mCampaign = string.Empty;
    protected string mUid = string.Empty;
    protected string mDid = string.Empty;
    protected string mFBid = string.Empty;
    protected string mAdId = string.Empty;
    protected string mDataId = string.Empty;
    protected string mTeamId = string.Empty;
    protected string mTeamName = string.Empty;
    /// <summary>
    /// Neither Read nor Write touches this field, so it lasts only as long as this object.
    /// </summary>
    protected string mIconUrl = string.Empty;

    /// <summary>
    /// Icon image bytes, saved as a byte list under the Icon tag.
    /// </summary>
    private List<byte> mIcon = new List<byte>();
    private string mName = string.Empty;
    private string mFacebookEmail = string.Empty;
    private string mFeedbackEmail = string.Empty;
    private List<RewardList> mRewardList = new List<RewardList>();
    private string mActiveTime = string.Empty;
    private string mVersion = "1.0";
    private string mSaleVersion = "1.0";
    /// <summary>
    /// Reset restores this same default.
    /// </summary>
    private string mTheme = "Classic"; // default

    /// <summary>
    /// Base tag names. TagExists is given the bare name, while reads and writes go through
    /// TagWithId(name). Renaming a tag means data saved under the old name is no longer found, so
    /// the field falls back to its reset or current value.
    /// </summary>
    protected string mStatusName = "PlayerStatus";
    protected string mTutorialName = "TutorialChapter";
    protected string mTeamRewardName = "TeamReward";
    protected string mAchievementName = "PlayerAchievement";
    protected string mThemeTrialName = "ThemeTrial";
    protected string mComicName = "PlayerComic";
    protected string mMapRewardName = "MapRewardCollection";
    protected string mObtainedThemeName = "ObtainedThemeName";
    protected string mObtainedThemeIndexName = "ObtainedThemeIndex";
    protected string mSkinUnlockName = "SkinUnlocks";
    protected string mUidName = "Uid";
    protected string mDidName = "Did";
    protected string mFBIdName = "FBID";
    protected string mAdIdName = "AdID";
    protected string mDataIdName = "DataID";
    protected string mTeamIdName = "TeamID";
    protected string mTeamNameName = "TeamName";
    protected string mDoubleCoinName = "DoubleCoin";
    protected string mInstallsSourcesName = "InstallsSources";
    protected string mCampaignName = "Campaign";

    private string mNameName = "Name";
    private string mIconName = "Icon";
    private string mFacebookEmailName = "FacebookEmail";
    private string mFeedbackEmailName = "FeedbackEmail";
    private string mActiveTimeName = "ActiveTime";
    private string mFacebookLikeName = "FaceBookLike";
    private string mVersionName = "Version";
    private string mSaleVersionName = "SaleVersion";
    private string mThemeName = "Theme";
    private string mRewardListName = "RewardListName";

    /// <summary>
    /// Fields start from their initializers here. Stored values arrive only through Read.
    /// </summary>
    public UserStatus(int id) : base(id)
    {
    }
    #region ES2Serialiser

    /// <summary>
    /// Every list tag with an else branch is emptied through its Reset helper when missing. Missing
    /// tags for the status list, the icon bytes, DoubleCoin, the FacebookLike set and every string
    /// leave the field as it already was, such as its initializer.
    /// </summary>
    public override void Read(ES2Reader reader)
    {
        if (TagExists(mStatusName))
        {
            mStatus = reader.ReadList<long>(TagWithId(mStatusName));
            // A shorter saved list is padded by RefreshStatus. A longer one is kept as read, since
            // RefreshStatus only appends.
            if (mStatus.Count != (int)UserStatus.StatusType.Count)
                RefreshStatus();
        }
        if (TagExists(mTutorialName))
        {
            mTutors = reader.ReadList<long>(TagWithId(mTutorialName));
        }
        else
            ResetTutors();

        if (TagExists(mSkinUnlockName))
        {
            mUnlock = reader.ReadList<int>(TagWithId(mSkinUnlockName));
        }
        else
            ResetUnlocks();

        if (TagExists(mAchievementName))
        {
            mAchievement = reader.ReadList<int>(TagWithId(mAchievementName));
        }
        else
            ResetAchievements();

        if (TagExists(mTeamRewardName))
        {
            mTeamReward = reader.ReadList<bool>(TagWithId(mTeamRewardName));
        }
        else
            ResetTeamRewards();

        if (TagExists(mThemeTrialName))
        {
            mThemeTrialTimer = reader.ReadList<long>(TagWithId(mThemeTrialName));
        }
        else
            ResetThemeTrialTimer();

        if (TagExists(mComicName))
        {
            mComic = reader.ReadList<int>(TagWithId(mComicName));
        }
        else
            ResetComics();

        if (TagExists(mMapRewardName))
        {
            mMapRewardCollection = reader.ReadList<int>(TagWithId(mMapRewardName));
        }
        else
            ResetMapRewards();

        if (TagExists(mObtainedThemeName))
        {
            mObtainedThemes = reader.ReadList<string>(TagWithId(mObtainedThemeName));
        }
        else
            ResetThemes();

        if (TagExists(mObtainedThemeIndexName))
        {
            mObtainedThemeIndex = reader.ReadList<int>(TagWithId(mObtainedThemeIndexName));
        }
        else
            ResetThemeIndex();

        // When this tag is missing, the set keeps its current contents, and Reset does not empty
        // it either.
        if (TagExists(mFacebookLikeName))
        {
            mFacebookLike = reader.ReadHashSet<string>(TagWithId(mFacebookLikeName));
        }

        if (TagExists(mInstallsSourcesName))
        {
            mInstallsSources = reader.Read<string>(TagWithId(mInstallsSourcesName));
        }

        if (TagExists(mCampaignName))
        {
            mCampaign = reader.Read<string>(TagWithId(mCampaignName));
        }

        if (TagExists(mUidName))
        {
            mUid = reader.Read<string>(TagWithId(mUidName));
        }

        if (TagExists(mDidName))
        {
            mDid = reader.Read<string>(TagWithId(mDidName));
        }

        if (TagExists(mFBIdName))
        {
            mFBid = reader.Read<string>(TagWithId(mFBIdName));
        }

        if (TagExists(mAdIdName))
        {
            mAdId = reader.Read<string>(TagWithId(mAdIdName));
        }   

        if (TagExists(mDataIdName))
        {
            mDataId = reader.Read<string>(TagWithId(mDataIdName));
        }

        if (TagExists(mTeamIdName))
        {
            mTeamId = reader.Read<string>(TagWithId(mTeamIdName));
        }

        if (TagExists(mTeamNameName))
        {
            mTeamName = reader.Read<string>(TagWithId(mTeamNameName));
        }

        if (TagExists(mNameName))
        {
            mName = reader.Read<string>(TagWithId(mNameName));
        }
        if (TagExists(mFacebookEmailName))
        {
            mFacebookEmail = reader.Read<string>(TagWithId(mFacebookEmailName));
        }

        if (TagExists(mFeedbackEmailName))
        {
            mFeedbackEmail = reader.Read<string>(TagWithId(mFeedbackEmailName));
        }
        if (TagExists(mIconName))
        {
            mIcon = reader.ReadList<byte>(TagWithId(mIconName));
        }
        if (TagExists(mActiveTimeName))
        {
            mActiveTime = reader.Read<string>(TagWithId(mActiveTimeName));
        }
        if (TagExists(mVersionName))
        {
            mVersion = reader.Read<string>(TagWithId(mVersionName));
        }
        if (TagExists(mSaleVersionName))
        {
            mSaleVersion = reader.Read<string>(TagWithId(mSaleVersionName));
        }
        if (TagExists(mThemeName))
        {
            mTheme = reader.Read<string>(TagWithId(mThemeName));
        }

        // No fallback here, so a missing tag keeps the current DoubleCoin list.
        if (TagExists(mDoubleCoinName))
            mDoubleCoin = reader.ReadList<int>(TagWithId(mDoubleCoinName));

        if (TagExists(mRewardListName))
        {
            mRewardList = reader.ReadList<RewardList>(TagWithId(mRewardListName));
        }
        else
            ResetRewardList();
    }

    /// <summary>
    /// Writes the same 30 tags Read looks for, unconditionally. Order differs from Read, which is
    /// harmless because each value is addressed by its tag.
    /// </summary>
    public override void Write(ES2Writer writer)
    {
        writer.Write(Status, TagWithId(mStatusName));
        writer.Write(Tutors, TagWithId(mTutorialName));
        writer.Write(Unlocks, TagWithId(mSkinUnlockName));
        writer.Write(Achievements, TagWithId(mAchievementName));
        writer.Write(TeamRewards, TagWithId(mTeamRewardName));
        writer.Write(ThemeTrialTimer, TagWithId(mThemeTrialName));
        writer.Write(Comics, TagWithId(mComicName));
        writer.Write(MapRewardCollection, TagWithId(mMapRewardName));
        writer.Write(ObtainedThemes, TagWithId(mObtainedThemeName));
        writer.Write(ObtainedThemeIndex, TagWithId(mObtainedThemeIndexName));
        writer.Write(mUid, TagWithId(mUidName));
        writer.Write(mDid, TagWithId(mDidName));
        writer.Write(mFBid, TagWithId(mFBIdName));
        writer.Write(mAdId, TagWithId(mAdIdName));
        writer.Write(mDataId, TagWithId(mDataIdName));
        writer.Write(mTeamId, TagWithId(mTeamIdName));
        writer.Write(mTeamName, TagWithId(mTeamNameName));
        writer.Write(mName, TagWithId(mNameName));
        writer.Write(mFacebookEmail, TagWithId(mFacebookEmailName));
        writer.Write(mFeedbackEmail, TagWithId(mFeedbackEmailName));
        writer.Write(mIcon, TagWithId(mIconName));
        writer.Write(mActiveTime, TagWithId(mActiveTimeName));
        writer.Write(mVersion, TagWithId(mVersionName));
        writer.Write(mSaleVersion, TagWithId(mSaleVersionName));
        writer.Write(mTheme, TagWithId(mThemeName));
        writer.Write(mDoubleCoin, TagWithId(mDoubleCoinName));
        writer.Write(mFacebookLike, TagWithId(mFacebookLikeName));
        writer.Write(mRewardList, TagWithId(mRewardListName));
        writer.Write(mInstallsSources, TagWithId(mInstallsSourcesName));
        writer.Write(mCampaign, TagWithId(mCampaignName));
    }

    #endregion ES2Serialiser

    protected override string GetFileName()
    {
        return SaveName;
    }

    /// <summary>
    /// Runs the base reset first, then rebuilds status defaults, empties the tutorial, unlock,
    /// achievement, reward and theme lists, and restores identity strings to empty and version and
    /// theme to their initial values.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        ResetStatus();
        ResetTutors();
        ResetUnlocks();
        ResetAchievements();
        ResetTeamRewards();
        ResetThemeTrialTimer();
        ResetComics();
        ResetMapRewards();
        ResetThemes();
        ResetThemeIndex();
        ResetRewardList();
        mUid = string.Empty;
        mDid = string.Empty;
        mFBid = string.Empty;
        mAdId = string.Empty;
        mDataId = string.Empty;
        mTeamId = string.Empty;
        mTeamName = string.Empty;
        mName = string.Empty;
        mFacebookEmail = string.Empty;
        mFeedbackEmail = string.Empty;
        mIcon.Clear();
        mActiveTime = string.Empty;
        mVersion = "1.0";
        mSaleVersion = "1.0";
        mTheme = "Classic";
    }

    /// <summary>
    /// Clearing and then calling RefreshStatus fills every slot, including the ticket defaults,
    /// before the assignments below. Assigning into the empty list first would throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    protected void ResetStatus()
    {
        mStatus.Clear();
        RefreshStatus();
        mStatus[(int)StatusType.MainLevel] = 0;
        mStatus[(int)StatusType.UnlockWorld] = -1;
        // Both values come from UnbiasedTime's current time. UpdateTicks stores its tick count and
        // CurrentDay its Day field; the two Now() calls are made separately.
        mStatus[(int)StatusType.UpdateTicks] = UnbiasedTime.Instance.Now().Ticks;
        mStatus[(int)StatusType.CurrentDay] = (long)UnbiasedTime.Instance.Now().Day;
        // The three toggles start at 1, and every slot not assigned here keeps the value
        // RefreshStatus gave it.
        mStatus[(int)StatusType.MusicToggle] = (long)1;
        mStatus[(int)StatusType.SoundToggle] = (long)1;
        mStatus[(int)StatusType.NotificationToggle] = (long)1;
    }

    /// <summary>
    /// Only appends, from the current length up to StatusType.Count, so existing entries are never
    /// overwritten, even a saved 0 for a ticket. Example: a 150-entry list gains indices 150 to
    /// 170. ChickTicket2 (165) gets 3 and LastPackSaleId (168) gets -1, while ChickTicket (147)
    /// keeps its saved value.
    /// </summary>
    private void RefreshStatus()
    {
        if (mStatus.Count < (int)StatusType.Count)
        {
            for (int i = mStatus.Count; i < (int)StatusType.Count; ++i)
            {
                // Each slot is added as 0 first so that mStatus[i] is a valid index for the
                // non-zero defaults that follow.
                mStatus.Add(0);
                if (i == (int)StatusType.ChristmasTicket)
                    mStatus[i] = 2;
                if (i == (int)StatusType.ChristmasAdTicket)
                    mStatus[i] = 1;
                if (i == (int)StatusType.SunflowerTicket)
                    mStatus[i] = 3;
                if (i == (int)StatusType.ChickTicket)
                    mStatus[i] = 5;
                if (i == (int)StatusType.ChickTicket2)
                    mStatus[i] = 3;
                if (i == (int)StatusType.LastPackSaleId)
                    mStatus[i] = -1;
            }
        }
    }

    /// <summary>
    /// These helpers empty their lists in place, so references already handed out by the list
    /// properties still see the change.
    /// </summary>
    protected void ResetTutors()
    {
        mTutors.Clear();
    }

    protected void ResetUnlocks()
    {
        mUnlock.Clear();
    }

    protected void ResetAchievements()
    {
        mAchievement.Clear();
    }

    protected void ResetTeamRewards()
    {
        mTeamReward.Clear();
    }

    protected void ResetThemeTrialTimer()
    {
        mThemeTrialTimer.Clear();
    }

    protected void ResetComics()
    {
        mComic.Clear();
    }

    protected void ResetMapRewards()
    {
        mMapRewardCollection.Clear();
    }

    protected void ResetThemes()
    {
        mObtainedThemes.Clear();
    }

    protected void ResetThemeIndex()
    {
        mObtainedThemeIndex.Clear();
    }

    protected void ResetRewardList()
    {
        mRewardList.Clear();
    }

    /// <summary>
    /// Returns the live list, not a copy. Callers index it by (int)StatusType, and their writes are
    /// what Write saves.
    /// </summary>
    public List<long> Status
    {
        get { return mStatus; }
    }

    public List<long> Tutors
    {
        get { return mTutors; }
    }

    public List<int> Achievements
    {
        get { return mAchievement; }
    }

    public List<bool> TeamRewards
    {
        get { return mTeamReward; }
    }

    public List<long> ThemeTrialTimer
    {
        get { return mThemeTrialTimer; }
    }

    public List<int> DoubleCoin
    {
        get { return mDoubleCoin; }
    }

    public List<int> Comics
    {
        get { return mComic; }
    }

    public List<int> Unlocks
    {
        get { return mUnlock; }
    }

    public List<int> MapRewardCollection
    {
        get { return mMapRewardCollection; }
    }

    public List<string> ObtainedThemes
    {
        get { return mObtainedThemes; }
    }

    public List<int> ObtainedThemeIndex
    {
        get { return mObtainedThemeIndex; }
    }

    public HashSet<string> FaceBookLike
    {
        get { return mFacebookLike; }
    }

    public string InstallsSources
    {
        get { return mInstallsSources; }
        set { mInstallsSources = value; }
    }

    public string Campaign
    {
        get { return mCampaign; }
        set { mCampaign = value; }
    }

    public string Uid
    {
        get { return mUid; }
        set { mUid = value; }
    }

    public string Did
    {
        get { return mDid; }
        set { mDid = value; }
    }

    public string FBid
    {
        get { return mFBid; }
        set { mFBid = value; }
    }

    public string AdId
    {
        get { return mAdId; }
        set { mAdId = value; }
    }

    public string DataId
    {
        get { return mDataId; }
        set { mDataId = value; }
    }

    public string TeamId
    {
        get { return mTeamId; }
        set { mTeamId = value; }
    }

    public string TeamName
    {
        get { return mTeamName; }
        set { mTeamName = value; }
    }

    public string IconUrl
    {
        get { return mIconUrl; }
        set { mIconUrl = value; }
    }

    /// <summary>
    /// The setter replaces the reference, so a list taken earlier from the getter is no longer the
    /// one that gets saved.
    /// </summary>
    public List<byte> Icon
    {
        get { return mIcon; }
        set { mIcon = value; }
    }

    public string Name
    {
        get { return mName; }
        set { mName = value; }
    }

    public string FacebookEmail
    {
        get { return mFacebookEmail; }
        set { mFacebookEmail = value; }
    }

    public string FeedbackEmail
    {
        get { return mFeedbackEmail; }
        set { mFeedbackEmail = value; }
    }

    /// <summary>
    /// Like Icon, assigning swaps the saved list, and Read can replace it again.
    /// </summary>
    public List<RewardList> RewardList
    {
        get { return mRewardList; }
        set { mRewardList = value; }
    }

    public string ActiveTime
    {
        get { return mActiveTime; }
        set { mActiveTime = value; }
    }

    public string Version
    {
        get { return mVersion; }
        set { mVersion = value; }
    }

    public string SaleVersion
    {
        get { return mSaleVersion; }
        set { mSaleVersion = value; }
    }

    public string Theme
    {
        get { return mTheme; }
        set { mTheme = value; }
    }
};

/// <summary>
/// Holds the level, ally and profile save objects for the user who is current at first access. The
/// fields are public, so callers may read or replace them directly.
/// </summary>
public class UserDataManager
{
    private static UserDataManager sSelf;
    public UserLevelData LevelDataSave;
    public UserAlly AllySave;
    public UserProfiles ProfilesSave;

    public static UserDataManager Instance
    {
        // The first access builds all three save objects through Init.
        get { if (sSelf == null) { sSelf = new UserDataManager(); sSelf.Init(); } return sSelf; }
    }


    /// <summary>
    /// Reads the current user once, and all three objects stay bound to that id.
    /// </summary>
    protected void Init()
    {
        int user = UserStatusManager.Instance.GetCurrentUser();
        LevelDataSave = new UserLevelData(user);
        AllySave = new UserAlly(user);
        ProfilesSave = new UserProfiles(user);
    }

    /// <summary>
    /// Profiles are left out of this call and are saved only through SaveProfiles.
    /// </summary>
    public void SaveData()
    {
        LevelDataSave.Save();
        AllySave.Save();
    }

    public void SaveProfiles()
    {
        ProfilesSave.Save();
    }
}
