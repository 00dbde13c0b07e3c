/*
 * Keeps one user's saved progress and settings in a single UserStatus record and serves it through
 * a lazily created singleton. Most values are long slots in UserSave.Status, indexed by StatusType
 * and read and written through GetStatus and SetStatus; each SetStatus call saves at once and
 * moves the update tick forward. List data (tutorials, achievements, team rewards, theme timers,
 * comics, unlocks, map rewards, double coins) is changed by index, replaced from server JSON, or
 * padded to the sizes the game data needs. Time-driven rules sit on top of these slots: stamina
 * and magic recovery, login streaks, the daily reset in UpdateStatusHistory, weekly event cycles,
 * chick ticket refills, the fail package offer and unlimited stamina. Instance runs Init on first
 * access, so the save is loaded and the session counters are bumped before any other call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

using SharedUtility;

using PelviRio;
using Stores;

/// <summary>
/// Every getter and setter below reads or changes the one UserStatus held in UserSave; the static
/// fields are kept in memory only and are not part of that save.
/// </summary>
public class UserStatusManager
{
    /// <summary>
    /// The values are explicit from 0 to 10; unknown takes the next implicit value, 11, and is the
    /// starting value of currentDiamondStatus.
    /// </summary>
    public enum DiamondStatus
    {
        plus_five = 0,
        buy_gems = 1,
        refill_lives = 2,
        buy_items = 3,
        unlock_level = 4,
        on_sale_banner = 5,
        link_source = 6,
        store = 7,
        christmas_buy_times = 8,
        sunflower_buy_times = 9,
        chick_buy_times = 10,
        unknown
    }

    public enum NewSkinStatus
    {
        None = 0,
        ShowOnMap = 1,
    }

    public enum WeeklyCardStatus
    {
        none = 0,
        weekly_card_popup = 1,
        shop = 2,
        weekly_card_renew = 3,
    }

    /// <summary>
    /// These statics live for the process and are not written to UserSave, so they start from these
    /// values again on every launch.
    /// </summary>
    public static DiamondStatus currentDiamondStatus = DiamondStatus.unknown;
    public static WeeklyCardStatus currentWeeklyStatus = WeeklyCardStatus.none;

    /// <summary>
    /// Plain static flags with start values; nothing in this class saves them.
    /// </summary>
    public static bool bShowPackageSale = false;
    public static bool bFirstTimeInMap = true;
    public static bool bFirstTimeInLoading = true;

    #region Singleton
    /// <summary>
    /// Created on the first read of Instance and kept for the rest of the process.
    /// </summary>
    private static UserStatusManager sSelf = null;
    protected UserStatus UserSave;

    /// <summary>
    /// The first read builds the manager and runs Init straight away, so Init's session counting
    /// happens once per process, on whichever call touches Instance first.
    /// </summary>
    public static UserStatusManager Instance
    {
        get
        {
            if (null == sSelf)
            {
                sSelf = new UserStatusManager();
                sSelf.Init();
            }

            return sSelf;
        }
    }
    #endregion

    /// <summary>
    /// Must run before any accessor, because every other member dereferences UserSave; the Instance
    /// getter ensures this.
    /// </summary>
    protected void Init()
    {
        // GetCurrentUser returns the constant 0, so the same single save record is loaded every
        // time.
        UserSave = new UserStatus(GetCurrentUser());

        // The count is read before anything is written, so the +1 below is based on the value from
        // the last session.
        long prevSessionCount = GetSessionCount();
        // An id of 0 means no test group has been assigned yet; the integer Random.Range excludes
        // its upper bound, so the id drawn is 1 or 2 and is then kept for good.
        if (GetABTestId() == 0)
        {
            SetABTestId(UnityEngine.Random.Range(1,3));
            SetLevelModification(1);
        }
        // Stamped only once, from local DateTime.Now ticks, the first time the stored date is
        // still 0.
        if (GetRegisterDate() == 0)
        {
            SetRegisterDate(DateTime.Now.Ticks);
        }

        // On the very first launch the stored count is 0, so it becomes 1 here, which is what
        // IsNewPlayer checks.
        SetSessionCount(prevSessionCount + 1);
        // Counts launches within the current day; UpdateStatusHistory sets it back to 0.
        SetTotalSessionToday(GetTotalSessionToday() + 1);

        // update weekly card type for current user
        GameUtility.UpdateWeeklyCardType();
    }

    private void InitFromFirstSession()
    {
    }

    /// <summary>
    /// Init raises the session count on each launch, so this is true only during the first session
    /// after the save was created.
    /// </summary>
    public bool IsNewPlayer()
    {
        return (GetSessionCount() == 1);
    }

#region User status
    /// <summary>
    /// Read-modify-write through SetStatus, so the sum is saved at once and the update tick moves
    /// forward too.
    /// </summary>
    protected void AddStatus(UserStatus.StatusType type, long value)
    {
        SetStatus(type, GetStatus(type) + value);
    }

    /// <summary>
    /// With no save loaded the write is dropped without any error. Otherwise the slot is changed
    /// and the whole save is written at once, so every single-field setter here costs a full Save.
    /// </summary>
    protected void SetStatus(UserStatus.StatusType type, long value)
    {
        if (UserSave == null)
        {
            return;
        }

        UserSave.Status[(int)type] = value;
        UserSave.Save();

        // This runs after Save and writes straight into the Status array, so the new update tick
        // reaches storage with the next Save.
        TryToSetUpdateTicks();
    }

    /// <summary>
    /// There is no null check here; GetClearedLevel and the other callers that allow a missing save
    /// test UserSave themselves.
    /// </summary>
    protected long GetStatus(UserStatus.StatusType type)
    {
        return UserSave.Status[(int)type];
    }
    #endregion

#region Tutorial control

    /// <summary>
    /// The index must already exist in Tutors; RefreshStatus, SetAllTutors and ResetAllTutors pad
    /// the list to the chapter count.
    /// </summary>
    protected void SetTutorial(int index, long value)
    {
        UserSave.Tutors[index] = value;
        UserSave.Save();
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller that changes it changes the save
    /// data, and the change is stored on the next Save.
    /// </summary>
    public List<long> GetTutorials()
    {
        return UserSave.Tutors;
    }
    #endregion

#region Achievement control

    /// <summary>
    /// Grows nothing: the index must fall inside the list that RefreshStatus or SetAllAchievements
    /// has sized.
    /// </summary>
    public void SetAchievement(int index, int value)
    {
        UserSave.Achievements[index] = value;
        UserSave.Save();
    }

    public List<int> GetAchievements()
    {
        return UserSave.Achievements;
    }
    #endregion

#region Team Rewards control
    /// <summary>
    /// Grows the list with false up to the index and then sets or appends. For example, with Count
    /// 2 and index 5 the loop adds entries 2, 3 and 4, so Count becomes 5; index 5 is not below 5,
    /// so the value is appended as entry 5 and Count becomes 6.
    /// </summary>
    public void SetTeamRewards(int index, bool value)
    {
        int currentSize = UserSave.TeamRewards.Count;
        for (int i = currentSize; i < index; ++i)
        {
            UserSave.TeamRewards.Add(false);
        }

        if (index < UserSave.TeamRewards.Count)
        {
            UserSave.TeamRewards[index] = value;
        }
        else
        {
            UserSave.TeamRewards.Add(value);
        }

        UserSave.Save();
    }

    /// <summary>
    /// Replaces all entries with the server's boolean values in order. A null list leaves it empty
    /// but still saves.
    /// </summary>
    public void SetAllTeamRewards(List<JSONObject> values)
    {
        UserSave.TeamRewards.Clear();
        if (values != null)
        {
            for (int i = 0; i < values.Count; ++i)
            {
                UserSave.TeamRewards.Add(values[i].b);
            }
        }

        UserSave.Save();
    }

    public List<bool> GetTeamRewards()
    {
        return UserSave.TeamRewards;
    }

    /// <summary>
    /// An index past the end reads as false instead of throwing, matching the false padding used by
    /// SetTeamRewards.
    /// </summary>
    public bool GetTeamRewards(int index)
    {
        if (index >= UserSave.TeamRewards.Count)
        {
            return false;
        }

        return UserSave.TeamRewards[index];
    }
    #endregion

    #region Theme Timer
    /// <summary>
    /// An index in range returns the stored timer. Otherwise the list is padded with zeros up to
    /// the index, saved, and 0 is returned. For example, with one entry and index 3, three zeros
    /// are added, giving Count 4.
    /// </summary>
    public long GetThemeTimerAtIndex(int index)
    {
        if (index < UserSave.ThemeTrialTimer.Count)
        {
            return UserSave.ThemeTrialTimer[index];
        }

        while (index >= UserSave.ThemeTrialTimer.Count)
        {
            UserSave.ThemeTrialTimer.Add(0);
        }
        UserSave.Save();

        return 0;
    }

    public List<long> GetAllThemeTimers()
    {
        return UserSave.ThemeTrialTimer;
    }

    /// <summary>
    /// Pads with zeros the same way as the getter, so any non-negative index can be written.
    /// </summary>
    public void SetThemeTimerAtIndex(int index, long value)
    {
        while (index >= UserSave.ThemeTrialTimer.Count)
        {
            UserSave.ThemeTrialTimer.Add(0);
        }

        UserSave.ThemeTrialTimer[index] = value;
        UserSave.Save();
    }
    #endregion

    #region Sync by Server

    /// <summary>
    /// Rebuilds the list from the server's numbers, cast to int, then pads with -1 up to the number
    /// of defined achievements. Nothing is saved here; the list reaches storage on a later Save
    /// such as SaveData or RefreshStatus.
    /// </summary>
    public void SetAllAchievements(List<JSONObject> list)
    {
        UserSave.Achievements.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            UserSave.Achievements.Add((int)list[i].n);
        }

        int achievementMax = GameAchievementManager.Instance.AchievementDic.Count;
        while (GetAchievements().Count < achievementMax)
        {
            UserSave.Achievements.Add(-1);
        }
    }

    /// <summary>
    /// Same rebuild as SetAllAchievements, padded with -1 to the chapter count; each number is cast
    /// to int and then widened back into the long list. No Save happens here.
    /// </summary>
    public void SetAllTutors(List<JSONObject> list)
    {
        UserSave.Tutors.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            UserSave.Tutors.Add((int)list[i].n);
        }

        int chapterMax = GameTutorialManager.Instance.GetChapterMax();
        while (GetTutorials().Count < chapterMax)
        {
            UserSave.Tutors.Add(-1);
        }
    }

    /// <summary>
    /// Marks every chapter as -1, the value TryToStartTutorial treats as not started; no Save
    /// happens here.
    /// </summary>
    public void ResetAllTutors()
    {
        UserSave.Tutors.Clear();

        int chapterMax = GameTutorialManager.Instance.GetChapterMax();
        while (GetTutorials().Count < chapterMax)
        {
            UserSave.Tutors.Add(-1);
        }
    }

    /// <summary>
    /// The index must already exist; RefreshStatus pads Comics with -1 to the number of comics.
    /// </summary>
    public void SetComic(int index, int value)
    {
        UserSave.Comics[index] = value;
        UserSave.Save();
    }

    public List<int> GetComics()
    {
        return UserSave.Comics;
    }
    #endregion

    public List<int> GetUnlocks()
    {
        return UserSave.Unlocks;
    }

    /// <summary>
    /// The index must already exist; RefreshStatus pads Unlocks with 0 to the pet count.
    /// </summary>
    public void SetUnlocks(int index, int value)
    {
        UserSave.Unlocks[index] = value;
        UserSave.Save();
    }

    /// <summary>
    /// Each index is kept once; the save is written only when a new index is actually added.
    /// </summary>
    public void AddMapReward(int index)
    {
        if (!UserSave.MapRewardCollection.Contains(index))
        {
            UserSave.MapRewardCollection.Add(index);
            UserSave.Save();
        }
    }

    public List<int> GetMapReward()
    {

        return UserSave.MapRewardCollection;
    }

    /// <summary>
    /// Replaces the list from the server's numbers as given, without removing repeats, and does not
    /// save.
    /// </summary>
    public void SetAllMapRewards(List<JSONObject> list)
    {
        UserSave.MapRewardCollection.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            UserSave.MapRewardCollection.Add((int)list[i].n);
        }
    }

    /// <summary>
    /// Used to store list changes made by methods that do not save on their own, such as the SetAll
    /// and Reset ones.
    /// </summary>
    public void SaveData()
    {
        UserSave.Save();
    }

    //Below are public setter and getters of play data
    public bool TryToSetClearedLevel(int value)
    {
        // Refuses values above 5000 and any value that is not strictly higher than the stored one.
        // For example, with 40 stored, 40 returns false, 41 is written and returns true, and 5001
        // returns false.
        if (value > 5000 || GetClearedLevel() >= value)
        {
            return false;
        }

        SetClearedLevel(value);
        return true;
    }

    /// <summary>
    /// Writes without the range or increase checks of TryToSetClearedLevel.
    /// </summary>
    public void SetClearedLevel(int value)
    {
        SetStatus(UserStatus.StatusType.MainLevel, value);
    }

    public int GetClearedLevel()
    {
        // Returns 0 before a save exists, unlike most getters here, which would throw.
        if (UserSave == null)
            return 0;

        return (int)GetStatus(UserStatus.StatusType.MainLevel);
    }

    public void SetLastVisitedLevel(int value)
    {
        SetStatus(UserStatus.StatusType.LastVisitedLevel, value);
    }

    public int GetLastVisitedLevel()
    {
        return (int)GetStatus(UserStatus.StatusType.LastVisitedLevel);
    }

    public void SetDavinciPurchase(int value)
    {
        SetStatus(UserStatus.StatusType.PurchaseDavinci, value);
    }

    public int GetDavinciPurchase()
    {
        return (int)GetStatus(UserStatus.StatusType.PurchaseDavinci);
    }

    public void SetHotDealPurchase(int value)
    {
        SetStatus(UserStatus.StatusType.PurchaseHotDeal, value);
    }

    public int GetHotDealPurchase()
    {
        return (int)GetStatus(UserStatus.StatusType.PurchaseHotDeal);
    }

    public void SetLastMapStatus(int value)
    {
        SetStatus(UserStatus.StatusType.LastMapStatus, value);
    }

    public int GetLastMapStatus()
    {
        return (int)GetStatus(UserStatus.StatusType.LastMapStatus);
    }

    public bool TryToSetUnlockWorld(int value)
    {
        // Unlike the cleared-level check, an equal value passes and is written again, and still
        // returns true.
        if (value < GetUnlockWorld())
        {
            return false;
        }

        SetUnlockWorld(value);
        return true;
    }

    public void SetUnlockWorld(long value)
    {
        SetStatus(UserStatus.StatusType.UnlockWorld, value);
    }

    public int GetUnlockWorld()
    {
        return (int)GetStatus(UserStatus.StatusType.UnlockWorld);
    }

    public bool TryToSetUnlockLevel(int value)
    {
        // As with the unlock world check, only strictly lower values are refused.
        if (value < GetUnlockLevel())
        {
            return false;
        }

        SetUnlockLevel(value);

        return true;
    }

    public void SetUnlockLevel(long value)
    {
        SetStatus(UserStatus.StatusType.UnlockLevel, value);
    }

    public int GetUnlockLevel()
    {
        return (int)GetStatus(UserStatus.StatusType.UnlockLevel);
    }

    public void SetSendLife(long value)
    {
        SetStatus(UserStatus.StatusType.TotalLifeSend, value);
    }

    /// <summary>
    /// Like most int getters here, the stored long is cast to int, so a value beyond int range
    /// keeps only its low 32 bits.
    /// </summary>
    public int GetSendLife()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalLifeSend);
    }

    public void SetIAPCount(long value)
    {
        SetStatus(UserStatus.StatusType.TotalIAP, value);
    }

    public int GetIAPCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalIAP);
    }

    public void SetInterstitialImpression(long value)
    {
        SetStatus(UserStatus.StatusType.InterstitialImpression, value);
    }

    public int GetInterstitialImpression()
    {
       return (int)GetStatus(UserStatus.StatusType.InterstitialImpression);
    }

    public void SetIAPValue(long value)
    {
        SetStatus(UserStatus.StatusType.TotalIAPValue, value);
    }

    public int GetIAPValue()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalIAPValue);
    }

    public void SetClawMachinePopup(long value)
    {
        SetStatus(UserStatus.StatusType.ClawMachinePopup, value);
    }

    public int GetClawMachinePopup()
    {
        return (int)GetStatus(UserStatus.StatusType.ClawMachinePopup);
    }

    public void SetPlusFiveAdCount(long value)
    {
        SetStatus(UserStatus.StatusType.TotalPlusFiveAdSeen, value);
    }

    public int GetPlusFiveAdCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalPlusFiveAdSeen);
    }

    public void SetMapAdCount(long value)
    {
        SetStatus(UserStatus.StatusType.TotalMapAdSeen, value);
    }

    public int GetMapAdCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalMapAdSeen);
    }

    public void SetFreeClawCount(long value)
    {
        SetStatus(UserStatus.StatusType.FreeClawMachineUsed, value);
    }

    public int GetFreeClawCount()
    {
        return (int)GetStatus(UserStatus.StatusType.FreeClawMachineUsed);
    }

    public void SetTotalCoins(long value)
    {
        SetStatus(UserStatus.StatusType.TotalCoins, value);
    }

    public int GetTotalCoins()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalCoins);
    }

    public void SetTotalHammers(long value)
    {
        SetStatus(UserStatus.StatusType.TotalHammers, value);
    }

    public int GetTotalHammers()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalHammers);
    }

    public void SetTotalPlusSteps(long value)
    {
        SetStatus(UserStatus.StatusType.TotalPlusSteps, value);
    }

    public int GetTotalPlusSteps()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalPlusSteps);
    }

    public void SetLastThemeCount(long value)
    {
        SetStatus(UserStatus.StatusType.LastThemeCount, value);
    }

    public int GetLastThemeCount()
    {
        return (int)GetStatus(UserStatus.StatusType.LastThemeCount);
    }

    public void SetLastThemeTimerId(long value)
    {
        SetStatus(UserStatus.StatusType.LastThemeTimerId, value);
    }

    public int GetLastThemeTimerId()
    {
        return (int)GetStatus(UserStatus.StatusType.LastThemeTimerId);
    }

    public void SetLastSeenThemeId(long value)
    {
        SetStatus(UserStatus.StatusType.LastSeenThemeId, value);
    }

    public int GetLastSeenThemeId()
    {
        return (int)GetStatus(UserStatus.StatusType.LastSeenThemeId);
    }

    public void SetNextPack(long value)
    {
        SetStatus(UserStatus.StatusType.NextPack, value);
    }

    public int GetNextPack()
    {
        return (int)GetStatus(UserStatus.StatusType.NextPack);
    }

    public void SetTotalStamina(long value)
    {
        SetStatus(UserStatus.StatusType.TotalStamina, value);
    }

    public int GetTotalStamina()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalStamina);
    }

    public void SetTutorLottoryUsed(long value)
    {
        SetStatus(UserStatus.StatusType.TutorLottoryUsed, value);
    }

    public int GetTutorLottoryUsed()
    {
        return (int)GetStatus(UserStatus.StatusType.TutorLottoryUsed);
    }

    public void SetHaveNewSkin(long value)
    {
        SetStatus(UserStatus.StatusType.HaveNewSkin, value);
    }

    public int GetHaveNewSkin()
    {
        return (int)GetStatus(UserStatus.StatusType.HaveNewSkin);
    }

    public void SetUnfinishedClawRewardId(long value)
    {
        // Stored one higher, so an untouched slot (0) reads back as -1. For example, Set(0) stores
        // 1 and Get returns 0.
        SetStatus(UserStatus.StatusType.UnfinishedClawRewardId, value + 1);
    }

    public int GetUnfinishedClawRewardId()
    {
        return (int)GetStatus(UserStatus.StatusType.UnfinishedClawRewardId) - 1;
    }

    public void SetDuplicateItemExchange(long value)
    {
        SetStatus(UserStatus.StatusType.DuplicateItemExchange, value);
    }

    public int GetDuplicateItemExchange()
    {
        return (int)GetStatus(UserStatus.StatusType.DuplicateItemExchange);
    }

    public void SetDuplicateItemType(long value)
    {
        SetStatus(UserStatus.StatusType.DuplicateItemType, value);
    }

    public int GetDuplicateItemType()
    {
        return (int)GetStatus(UserStatus.StatusType.DuplicateItemType);
    }

    public void SetUpdateRankInfo(long value)
    {
        SetStatus(UserStatus.StatusType.UpdateUserInfoInRank, value);
    }

    public int GetUpdateRankInfo()
    {
        return (int)GetStatus(UserStatus.StatusType.UpdateUserInfoInRank);
    }

    public void SetFreeSkinAdCount(long value)
    {
        SetStatus(UserStatus.StatusType.TotalFreeSkinAdSeen, value);
    }

    public int GetFreeSkinAdCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalFreeSkinAdSeen);
    }

    public void SetPlusFiveAdTicks(long value)
    {
        SetStatus(UserStatus.StatusType.PlusFiveAdTicks, value);
    }

    public long GetPlusFiveAdTicks()
    {
        return GetStatus(UserStatus.StatusType.PlusFiveAdTicks);
    }

    public void SetFreeSkinAdTicks(long value)
    {
        SetStatus(UserStatus.StatusType.FreeSkinAdTicks, value);
    }

    public long GetFreeSkinAdTicks()
    {
        return GetStatus(UserStatus.StatusType.FreeSkinAdTicks);
    }

    public void SetMapAdTicks(long value)
    {
        SetStatus(UserStatus.StatusType.MapAdTicks, value);
    }

    public long GetMapAdTicks()
    {
        return GetStatus(UserStatus.StatusType.MapAdTicks);
    }

    public void SetClawMachineTicks(long value)
    {
        SetStatus(UserStatus.StatusType.ClawMachineTicks, value);
    }

    public long GetClawMachineTicks()
    {
        return GetStatus(UserStatus.StatusType.ClawMachineTicks);
    }

    public void SetLastInterstitialTicks(long value)
    {
        SetStatus(UserStatus.StatusType.LastInterstitialTicks, value);
    }

    public long GetLastInterstitialTicks()
    {
        return GetStatus(UserStatus.StatusType.LastInterstitialTicks);
    }

    public void SetReceiveLife(long value)
    {
        SetStatus(UserStatus.StatusType.TotalLifeReceive, value);
    }

    public int GetReceiveLife()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalLifeReceive);
    }

    public void SetSendUnlock(long value)
    {
        SetStatus(UserStatus.StatusType.TotalUnlockSend, value);
    }

    public int GetSendUnlock()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalUnlockSend);
    }

    public void SetSkinUses(long value)
    {
        SetStatus(UserStatus.StatusType.SkinUses, value);
    }

    public int GetSkinUses()
    {
        return (int)GetStatus(UserStatus.StatusType.SkinUses);
    }

    public void SetChristmasProgress(long value)
    {
        SetStatus(UserStatus.StatusType.ChristmasProgress, value);
    }

    public int GetChristmasProgress()
    {
        return (int)GetStatus(UserStatus.StatusType.ChristmasProgress);
    }

    public void SetSunflowerProgress(long value)
    {
        SetStatus(UserStatus.StatusType.SunflowerProgress, value);
    }

    public int GetSunflowerProgress()
    {
        return (int)GetStatus(UserStatus.StatusType.SunflowerProgress);
    }

    public void SetChickProgress(long value)
    {
        SetStatus(UserStatus.StatusType.ChickProgress2, value);
    }

    public int GetChickProgress()
    {
        return (int)GetStatus(UserStatus.StatusType.ChickProgress2);
    }

    public void SetChristmasTicket(long value)
    {
        SetStatus(UserStatus.StatusType.ChristmasTicket, value);
    }

    public int GetChristmasTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.ChristmasTicket);
    }

    public void SetSunflowerTicket(long value)
    {
        SetStatus(UserStatus.StatusType.SunflowerTicket, value);
    }

    public int GetSunflowerTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.SunflowerTicket);
    }

    public void SetChickTicket(long value)
    {
        SetStatus(UserStatus.StatusType.ChickTicket2, value);
    }

    public int GetChickTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.ChickTicket2);
    }

    public void SetChickStatus(long value)
    {
        SetStatus(UserStatus.StatusType.ChickStatus2, value);
    }

    public int GetChickStatus()
    {
        return (int)GetStatus(UserStatus.StatusType.ChickStatus2);
    }

    public void SetChickTick(long value)
    {
        SetStatus(UserStatus.StatusType.ChickTick2, value);
    }

    public long GetChickTick()
    {
        return GetStatus(UserStatus.StatusType.ChickTick2);
    }

    public void SetSpinCount(long value)
    {
        SetStatus(UserStatus.StatusType.TotalSpinCount, value);
    }

    public int GetSpinCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalSpinCount);
    }

    public void SetNoAdsPurchase(long value)
    {
        SetStatus(UserStatus.StatusType.NoAdsPurchase, value);
    }

    public int GetNoAdsPurchase()
    {
        return (int)GetStatus(UserStatus.StatusType.NoAdsPurchase);
    }

    public void SetNoAdsNonConsume(long value)
    {
        SetStatus(UserStatus.StatusType.NoAdsNonConsume, value);
    }

    public int GetNoAdsNonConsume()
    {
        return (int)GetStatus(UserStatus.StatusType.NoAdsNonConsume);
    }

    public void SetWeeklyCardType(long value)
    {
        SetStatus(UserStatus.StatusType.WeeklyCardType, value);
    }

    public int GetWeeklyCardType()
    {
        // Returns 1 whatever WeeklyCardType holds, so every type-switching weekly card method
        // below uses the variant-1 slots.
        return 1;
    }

    public void SetTotalSunflower(long value)
    {
        SetStatus(UserStatus.StatusType.SunflowerTotal, value);
        // After storing, starts the network host's sunflower score coroutine, so each call,
        // including event resets, triggers a score upload attempt.
        NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.crTryToSetSunFlowerScore());
    }

    public int GetTotalSunflower()
    {
        return (int)GetStatus(UserStatus.StatusType.SunflowerTotal);
    }

    public void SetChristmasAdTicket(long value)
    {
        SetStatus(UserStatus.StatusType.ChristmasAdTicket, value);
    }

    public int GetChristmasAdTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.ChristmasAdTicket);
    }

    public void SetThemeTriggerTotal(long value)
    {
        SetStatus(UserStatus.StatusType.ThemeTriggerTotal, value);
    }

    public int GetThemeTriggerTotal()
    {
        return (int)GetStatus(UserStatus.StatusType.ThemeTriggerTotal);
    }

    public void SetThemeTriggerToday(long value)
    {
        SetStatus(UserStatus.StatusType.ThemeTriggerToday, value);
    }

    public int GetThemeTriggerToday()
    {
        return (int)GetStatus(UserStatus.StatusType.ThemeTriggerToday);
    }

    public void SetChristmasPurchasedTicket(long value)
    {
        SetStatus(UserStatus.StatusType.ChristmasPurchasedTicket, value);
    }

    public int GetChristmasPurchasedTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.ChristmasPurchasedTicket);
    }

    /// <summary>
    /// Adds or removes tickets and clamps the result to 0 through 3. For example, 2 + 3 becomes 3,
    /// and 1 − 2 becomes 0. Any negative change also stamps the current unbiased local time into
    /// ChristmasTick before the count is stored.
    /// </summary>
    public void TryAddChristmasTicket(int value)
    {
        int ticket = (int)GetStatus(UserStatus.StatusType.ChristmasTicket);
        ticket = ticket + value;
        if (ticket > 3)
        {
            ticket = 3;
        }
        else if (ticket < 0)
        {
            ticket = 0;
        }

        if (value < 0)
        {
            SetChristmasTick(UnbiasedTime.Instance.Now().Ticks);
        }

        SetChristmasTicket(ticket);
    }

    /// <summary>
    /// Same 0 through 3 clamp, with no time stamp; it then raises UpdateTicketEvent so listeners
    /// can refresh.
    /// </summary>
    public void TryAddSunflowerTicket(int value)
    {
        int ticket = (int)GetStatus(UserStatus.StatusType.SunflowerTicket);
        ticket = ticket + value;
        if (ticket > 3)
        {
            ticket = 3;
        }
        else if (ticket < 0)
        {
            ticket = 0;
        }

        SetSunflowerTicket(ticket);
        CitrusEventManager.instance.Raise(new UpdateTicketEvent());
    }

    /// <summary>
    /// Same 0 through 3 clamp for the chick slot, with no time stamp and no event.
    /// </summary>
    public void TryAddChickTicket(int value)
    {
        int ticket = (int)GetStatus(UserStatus.StatusType.ChickTicket2);
        ticket = ticket + value;

        if (ticket > 3)
        {
            ticket = 3;
        }
        else if (ticket < 0)
        {
            ticket = 0;
        }

        SetChickTicket(ticket);
    }

    public void SetChristmasTick(long value)
    {
        SetStatus(UserStatus.StatusType.ChristmasTick, value);
    }

    public long GetChristmasTick()
    {
        return GetStatus(UserStatus.StatusType.ChristmasTick);
    }

    public void SetCatThemeNotifTimer(long value)
    {
        SetStatus(UserStatus.StatusType.CatThemeNotifTimer, value);
    }

    public long GetCatThemeNotifTimer()
    {
        return GetStatus(UserStatus.StatusType.CatThemeNotifTimer);
    }

    /// <summary>
    /// Sends the write to the tick slot for the current card type; with GetWeeklyCardType fixed at
    /// 1, this is PurchaseWeeklyCardTick.
    /// </summary>
    public void SetWeeklyCardTick(long value)
    {
        if (GetWeeklyCardType() == 1)
        {
            SetWeeklyCardTick1(value);
        }
        else
        {
            SetWeeklyCardTick2(value);
        }
    }

    /// <summary>
    /// Reads from the same slot that SetWeeklyCardTick writes for the current type.
    /// </summary>
    public long GetWeeklyCardTick()
    {
        if (GetWeeklyCardType() == 1)
        {
            return GetWeeklyCardTick1();
        }

        return GetWeeklyCardTick2();
    }

    public void SetWeeklyCardTick1(long value)
    {
        SetStatus(UserStatus.StatusType.PurchaseWeeklyCardTick, value);
    }

    public long GetWeeklyCardTick1()
    {
        return GetStatus(UserStatus.StatusType.PurchaseWeeklyCardTick);
    }

    public void SetWeeklyCardTick2(long value)
    {
        SetStatus(UserStatus.StatusType.WeeklyCardTick2, value);
    }

    public long GetWeeklyCardTick2()
    {
        return GetStatus(UserStatus.StatusType.WeeklyCardTick2);
    }

    public void SetWeeklyCardStatus2(long value)
    {
        SetStatus(UserStatus.StatusType.WeeklyCardStatus2, value);
    }

    public long GetWeeklyCardStatus2()
    {
        return GetStatus(UserStatus.StatusType.WeeklyCardStatus2);
    }

    public void SetWeeklyCardStatus1(long value)
    {
        SetStatus(UserStatus.StatusType.WeeklyCardStatus, value);
    }

    public long GetWeeklyCardStatus1()
    {
        return GetStatus(UserStatus.StatusType.WeeklyCardStatus);
    }

    /// <summary>
    /// Routed by card type the same way as the weekly tick, so it writes WeeklyCardStatus under
    /// type 1.
    /// </summary>
    public void SetWeeklyCardStatus(long value)
    {
        if (GetWeeklyCardType() == 1)
        {
            SetWeeklyCardStatus1(value);
        }
        else
        {
            SetWeeklyCardStatus2(value);
        }
    }

    public long GetWeeklyCardStatus()
    {
        if (GetWeeklyCardType() == 1)
        {
            return GetWeeklyCardStatus1();
        }
        
        return GetWeeklyCardStatus2();
    }

    public void SetDoubleCoinStatus(long value)
    {
        SetStatus(UserStatus.StatusType.DoubleCoinStatus, value);
    }

    public long GetDoubleCoinStatus()
    {
        return GetStatus(UserStatus.StatusType.DoubleCoinStatus);
    }

    public void SetChristmasTreeStatus(long value)
    {
        SetStatus(UserStatus.StatusType.ChristmasTreeStatus, value);
    }

    public long GetChristmasTreeStatus()
    {
        return GetStatus(UserStatus.StatusType.ChristmasTreeStatus);
    }

    public void SetFailPurchaseCount(long value)
    {
        SetStatus(UserStatus.StatusType.PurchaseFailCount, value);
    }

    public int GetFailPurchaseCount()
    {
        return (int)GetStatus(UserStatus.StatusType.PurchaseFailCount);
    }

    public void SetLastFailPurchaseCount(long value)
    {
        SetStatus(UserStatus.StatusType.LastPurchaseFailCount, value);
    }

    public int GetLastFailPurchaseCount()
    {
        return (int)GetStatus(UserStatus.StatusType.LastPurchaseFailCount);
    }

    public void SetConsecutiveLogin(long value)
    {
        SetStatus(UserStatus.StatusType.ConsecutiveLogin, value);
    }

    public int GetConsecutiveLogin()
    {
        return (int)GetStatus(UserStatus.StatusType.ConsecutiveLogin);
    }

    public void SetAccumulateLogin(long value)
    {
        SetStatus(UserStatus.StatusType.AccumulateLogin, value);
    }

    public int GetAccumulateLogin()
    {
        return (int)GetStatus(UserStatus.StatusType.AccumulateLogin);
    }

    public void SetLastLoginTime(long value)
    {
        SetStatus(UserStatus.StatusType.LastLoginTime, value);
    }

    public long GetLastLoginTime()
    {
        return GetStatus(UserStatus.StatusType.LastLoginTime);
    }

    public void SetFirstLoginYear(long value)
    {
        SetStatus(UserStatus.StatusType.FirstLoginYear, value);
    }

    public long GetFirstLoginYear()
    {
        return GetStatus(UserStatus.StatusType.FirstLoginYear);
    }

    public void SetFirstLoginDay(long value)
    {
        SetStatus(UserStatus.StatusType.FirstLoginDay, value);
    }

    public long GetFirstLoginDay()
    {
        return GetStatus(UserStatus.StatusType.FirstLoginDay);
    }

    public void SetIntallTimeTick(long value)
    {
        SetStatus(UserStatus.StatusType.IntallTimeTick, value);
    }

    public long GetIntallTimeTick()
    {
        return GetStatus(UserStatus.StatusType.IntallTimeTick);
    }

    public void SetFacebookBindTick(long value)
    {
        SetStatus(UserStatus.StatusType.FacebookBindTick, value);
    }

    public long GetFacebookBindTick()
    {
        return GetStatus(UserStatus.StatusType.FacebookBindTick);
    }

    public void SetLastIAPTick(long value)
    {
        SetStatus(UserStatus.StatusType.LastIAPTick, value);
    }

    public long GetLastIAPTick()
    {
        return GetStatus(UserStatus.StatusType.LastIAPTick);
    }

    public void SetLastLoginTick(long value)
    {
        SetStatus(UserStatus.StatusType.LastLoginTick, value);
    }

    public long GetLastLoginTick()
    {
        return GetStatus(UserStatus.StatusType.LastLoginTick);
    }

    public void SetIAPMax(long value)
    {
        SetStatus(UserStatus.StatusType.IAPMax, value);
    }

    public long GetIAPMax()
    {
        return GetStatus(UserStatus.StatusType.IAPMax);
    }

    public void SetPlayCount(long value)
    {
        SetStatus(UserStatus.StatusType.PlayCount, value);
    }

    public long GetPlayCount()
    {
        return GetStatus(UserStatus.StatusType.PlayCount);
    }

    public void SetClaimPackage3(long value)
    {
        SetStatus(UserStatus.StatusType.ClaimPackage3, value);
    }

    public long GetClaimPackage3()
    {
        return GetStatus(UserStatus.StatusType.ClaimPackage3);
    }

    public void SetClaimPackage5(long value)
    {
        SetStatus(UserStatus.StatusType.ClaimPackage5, value);
    }

    public long GetClaimPackage5()
    {
        return GetStatus(UserStatus.StatusType.ClaimPackage5);
    }

    public void SetClaimPackage7(long value)
    {
        SetStatus(UserStatus.StatusType.ClaimPackage7, value);
    }

    public long GetClaimPackage7()
    {
        return GetStatus(UserStatus.StatusType.ClaimPackage7);
    }

    /// <summary>
    /// Both checks read the same stored LastLoginTime, and the new time is written only after both
    /// have run; if it were written between them, the second check would see the same day and skip
    /// its increment. The achievement event is raised on every call.
    /// </summary>
    public void CheckLogin()
    {
        DateTime current = UnbiasedTime.Instance.Now();

        bool consecutiveLoginIncreased = CheckConsecutiveLogin(current);
        bool accumulateLoginIncreased = CheckAccumulateLogin(current);

        if (consecutiveLoginIncreased || accumulateLoginIncreased)
            SetLastLoginTime(current.Ticks);

        CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
    }

    public bool CheckConsecutiveLogin(DateTime current)
    {
        bool increased = false;

        // A stored 0 gives 1 January of year 1, so a first ever login falls into the later-day
        // branch and starts the streak at 1.
        DateTime last = new DateTime(GetLastLoginTime());
        // AddDays keeps the time of day, but only Year and DayOfYear are compared below, so any
        // time on the following calendar day counts.
        DateTime next = last.AddDays(1);

        if (current.Year == next.Year && current.DayOfYear == next.DayOfYear)        // if true, then current is the next day of last
        {
            increased = true;
            int increment = GetConsecutiveLogin() + 1;

            SetConsecutiveLogin( increment);
        }
        else if (current.Year == last.Year && current.DayOfYear == last.DayOfYear)   // same day, do nothing
        {
            increased = false;
        }
        else              // last consecutive login day is long days ago
        {
            increased = false;
            
            // A gap of two or more days restarts the streak at 1 and still reports an increase. A
            // current time earlier than the last login (clock moved back) leaves the streak as it
            // is and returns false.
            if (current.CompareTo(last) > 0)         // the past last login time
            {
                increased = true;
                SetConsecutiveLogin(1);
            }
        }

        return increased;
    }

    /// <summary>
    /// Adds one for any later calendar day, however many days have passed. For example, a last
    /// login on the 1st and a visit on the 5th add 1, not 4.
    /// </summary>
    public bool CheckAccumulateLogin(DateTime current)
    {
        bool increased = false;

        DateTime last = new DateTime(GetLastLoginTime());

        if (current.Year == last.Year && current.DayOfYear == last.DayOfYear)   // same day, do nothing
        {
            increased = false;
        }
        else if (current.CompareTo(last) < 0)      // current day is early than last login time
        {
            increased = false;
        }
        else                                    // current day is later than last login time
        {
            increased = true;
            int increment = GetAccumulateLogin() + 1;
            SetAccumulateLogin(increment);
        }

        return increased;
    }

    public long GetChallengeScore()
    {
        return GetStatus(UserStatus.StatusType.ChallengeScore);
    }

    /// <summary>
    /// Only a strictly higher score is stored; equal or lower scores return false and leave the
    /// slot unchanged.
    /// </summary>
    public bool TryToChangeChallengerScore(int score)
    {
        if (score <= GetChallengeScore())
        {
            return false;
        }

        SetStatus(UserStatus.StatusType.ChallengeScore, score);
        return true;
    }

    public int GetGainedStarReward()
    {
        return (int)GetStatus(UserStatus.StatusType.StarRewardID);
    }

    public void SetGainedStarReward(long value)
    {
        SetStatus(UserStatus.StatusType.StarRewardID, value);

    }


    /// <summary>
    /// Stores the highest claimed reward id; an id at or below it returns false, so each id can be
    /// gained once, in rising order.
    /// </summary>
    public bool TryToGainStarReward(int id)
    {
        if (id <= GetGainedStarReward())
        {
            return false;
        }

        SetStatus(UserStatus.StatusType.StarRewardID, id);
        return true;
    }

    public void SetMagicTicks (long ticks)
    {
        SetStatus(UserStatus.StatusType.MagicTicks, ticks);
    }

    public long GetMagicTicks()
    {
        return GetStatus(UserStatus.StatusType.MagicTicks);
    }

    public void SetStaminaTicks(long ticks)
    {
        SetStatus(UserStatus.StatusType.StaminaTicksUTC, ticks);
    }

    public long GetStaminaTicks()
    {
        return GetStatus(UserStatus.StatusType.StaminaTicksUTC);
    }

    /// <summary>
    /// Builds the "mm:ss" time left until the next recovery step, counting from the stored UTC
    /// tick. For example, with recoverTime 30 (1800 s) and 4000 s elapsed, addTimes is 2,
    /// remainSecs is 3 × 1800 − 4000 = 1400, and the text is "23:20".
    /// </summary>
    public string GetNextStaminaTime(int max, int recoverTime)
    {
        long ticks = GetStaminaTicks();
        DateTime last = DateTime.MinValue;
        last = last.AddTicks(ticks);

        DateTime current = UnbiasedTime.Instance.UtcNow();

        // A stored time later than now (clock moved back) is reset to now, which also resets all
        // notifications, and the countdown starts over from a full period.
        if (last.CompareTo(current) > 0)
        {
            Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
            last = current;
        }

        TimeSpan ts = current - last;
        long diffSecs = (long)ts.TotalSeconds;
        long addTimes = diffSecs / (recoverTime * 60);
        long remainSecs = (addTimes + 1) * recoverTime * 60 - diffSecs;
        long remainMins = remainSecs / 60;
        long diffRemainSecs = remainSecs % 60;
        return string.Format("{0:00}", remainMins) + ":" + string.Format("{0:00}", diffRemainSecs);
    }

    public void SetUnlimitedStaminaTicks(long ticks)
    {
        SetStatus(UserStatus.StatusType.UnlimitedStaminaTicks, ticks);
    }

    public long GetUnlimitedStaminaTicks ()
    {
        long ticks = GetStatus(UserStatus.StatusType.UnlimitedStaminaTicks);
        return ticks;
    }

    /// <summary>
    /// The expiry is kept in local unbiased ticks, the same clock AddUnlimited uses to write it; an
    /// unset slot (0) always reads as not unlimited.
    /// </summary>
    public bool HaveUnlimitedStamina()
    {
        return (UnbiasedTime.Instance.Now().Ticks <= GetUnlimitedStaminaTicks());
    }

    public int GetKitchenUnlockIndex()
    {
        return (int)GetStatus(UserStatus.StatusType.KitchenUnlockIndex);
    }

    /// <summary>
    /// Only a strictly higher index is stored, so the unlock index can only grow.
    /// </summary>
    public bool TryToUnlockKitchenIndex(int idx)
    {
        if (idx <= GetKitchenUnlockIndex())
        {
            return false;
        }

        SetKitchenUnlockIndex(idx);
        return true;
    }

    public void SetKitchenUnlockIndex(long value)
    {
        SetStatus(UserStatus.StatusType.KitchenUnlockIndex, value);
    }

    public int GetKitchenStoreUnlockTimes()
    {
        return (int)GetStatus(UserStatus.StatusType.KitchenStoreUnlockTimes);
    }

    public void SetKitchenStoreUnlockTimes(long value)
    {
        SetStatus(UserStatus.StatusType.KitchenStoreUnlockTimes, value);
    }

    public void AddKitchenStoreUnlockTimes()
    {
        SetStatus(UserStatus.StatusType.KitchenStoreUnlockTimes, GetStatus(UserStatus.StatusType.KitchenStoreUnlockTimes) + 1);
    }

    /// <summary>
    /// -1 means not started; the first call moves the chapter to 0 (started) and returns true, and
    /// later calls return false. The index must exist in Tutors.
    /// </summary>
    public bool TryToStartTutorial(int index)
    {
        if (GetTutorials()[index] == -1)
        {
            SetTutorial(index, 0);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes 1 (finished) whatever the current state is, and always returns true.
    /// </summary>
    public bool TryToFinishTutorial(int index)
    {
        SetTutorial(index, 1);
        return true;
    }

    /// <summary>
    /// Runs the shared recovery pass for stamina, capping the amount added by the StaminaLimit
    /// value.
    /// </summary>
    public void CheckUpdateStamina()
    {
        CheckUpdateValue(UserStatus.StatusType.StaminaTicksUTC,
            GameValueManager.ValueID.StaminaRecover,
            GameValueManager.ValueID.StaminaRecoverNum,
            GameValueManager.ValueID.StaminaLimit);
    }

    /// <summary>
    /// Same recovery pass for magic with its own tick slot and recover values; the cap is read from
    /// the ValueID.Stamina entry.
    /// </summary>
    public void CheckUpdateMagic()
    {
        CheckUpdateValue(UserStatus.StatusType.MagicTicks,
            GameValueManager.ValueID.MagicRecover,
            GameValueManager.ValueID.MagicRecoverNum,
            GameValueManager.ValueID.Stamina);
    }

    /// <summary>
    /// Maps a recovery tick slot to its item id: 4 for stamina, the id AddUnlimited also reads as
    /// the stamina count, and 3 for magic; any other slot gives -1.
    /// </summary>
    public int GetItemIDByType(UserStatus.StatusType type)
    {
        int itemID = -1;
        switch (type)
        {
            case UserStatus.StatusType.StaminaTicksUTC:
                itemID = 4;
                break;

            case UserStatus.StatusType.MagicTicks:
                itemID = 3;
                break;
        }

        return itemID;
    }

    /// <summary>
    /// Turns the time elapsed since the stored tick into whole recovery periods and adds the
    /// recovered amount through UserItemManager. The amount is periods × per-period number, capped
    /// at the limit value. The tick is then moved to now minus the unfinished part of a period, so
    /// partial progress carries over. Nothing happens until one full period has passed.
    /// </summary>
    private void CheckUpdateValue(UserStatus.StatusType ticksType, 
                GameValueManager.ValueID recoverID, 
                GameValueManager.ValueID recoverNumID,
                GameValueManager.ValueID recoverLimitID = GameValueManager.ValueID.None)
    {
        long ticks = GetStatus(ticksType);
        DateTime lastTime = DateTime.MinValue;
        lastTime = lastTime.AddTicks(ticks);

        TimeSpan ts = UnbiasedTime.Instance.UtcNow() - lastTime;

        long recoverMinute = GameValueManager.Instance.GetValue((int)recoverID).Value;
        long recoverSeconds = recoverMinute * 60;

        // The double quotient is truncated toward zero by the cast. For example, 4000 s over 1800
        // s gives 2 periods.
        long totalTimes = (long)(ts.TotalSeconds / recoverSeconds);
        long singleRecoverNum = GameValueManager.Instance.GetValue((int)recoverNumID).Value;

        if (totalTimes > 0)
        {
            int limit = GameValueManager.Instance.GetValue((int)recoverLimitID).Value;
            int recoverNum = limit;

            // For example, with 2 periods × 1 = 2, below a limit of 5, 2 is added; with 8 periods
            // it would be capped at 5.
            if (totalTimes * singleRecoverNum < limit)
            {
                recoverNum = (int)(totalTimes * singleRecoverNum);
            }

            UserItemManager.Instance.TryToAddValue(recoverNum, ticksType, recoverLimitID);

            // For example, 4000 s elapsed leaves 400 s after two 1800-second periods, so the tick
            // becomes now − 400 s and the next step comes 1400 s later.
            double remainSecs = ts.TotalSeconds % recoverSeconds;
            TimeSpan remainTs = TimeSpan.FromSeconds(remainSecs);
            long diffTicks = (UnbiasedTime.Instance.UtcNow() - remainTs).Ticks;

            SetStatus(ticksType, diffTicks);
            Singleton<NotificationUtility>.Instance.ResetAllNotification();
        }
    }

    /// <summary>
    /// Restarts the recovery clock at the current UTC time and rebuilds the scheduled notifications
    /// to match.
    /// </summary>
    public void ResetTicks(UserStatus.StatusType ticksType)
    {
        long newTicks = UnbiasedTime.Instance.UtcNow().Ticks;

        SetStatus(ticksType, newTicks);
        Singleton<NotificationUtility>.Instance.ResetAllNotification();
    }

    public void SetNotificationToggle(long value)
    {
        SetStatus(UserStatus.StatusType.NotificationToggle, value);
    }

    /// <summary>
    /// Any positive stored value counts as on; zero or a negative value counts as off. The music
    /// and sound toggles below follow the same rule.
    /// </summary>
    public bool GetNotificationToggle()
    {
        long ret = GetStatus(UserStatus.StatusType.NotificationToggle);
        return ret > 0;
    }

    public void SetMusicToggle(long value)
    {
        SetStatus(UserStatus.StatusType.MusicToggle, value);
    }

    public bool GetMusicToggle()
    {
        long ret = GetStatus(UserStatus.StatusType.MusicToggle);
        return ret > 0;
    }

    public void SetSoundToggle(long value)
    {
        SetStatus(UserStatus.StatusType.SoundToggle, value);
    }

    public bool GetSoundToggle()
    {
        long ret = GetStatus(UserStatus.StatusType.SoundToggle);
        return ret > 0;
    }

    public void SetFacebookReward(long value)
    {
        SetStatus(UserStatus.StatusType.FacebookRewardReceived, value);
    }

    public long GetFacebookReward()
    {
        long ret = GetStatus(UserStatus.StatusType.FacebookRewardReceived);
        return ret;
    }

    public void SetStarterPackStatus(long value)
    {
        SetStatus(UserStatus.StatusType.StarterPackReceived, value);
    }

    public long GetStarterPackStatus()
    {
        long ret = GetStatus(UserStatus.StatusType.StarterPackReceived);
        return ret;
    }

    public void SetPendingCoin(long value)
    {
        SetStatus(UserStatus.StatusType.PendingCoin, value);
    }

    public long GetPendingCoin()
    {
        long ret = GetStatus(UserStatus.StatusType.PendingCoin);
        return ret;
    }

    public void SetPendingDiamond(long value)
    {
        SetStatus(UserStatus.StatusType.PendingDiamond, value);
    }

    public long GetPendingDiamond()
    {
        long ret = GetStatus(UserStatus.StatusType.PendingDiamond);
        return ret;
    }

    //Below are public setter and getters of user data
    public int GetCurrentUser()
    {
        // Always 0, so only one user save is ever loaded.
        return 0;
    }

    protected UserStatus GetCurrentUserSave()
    {
        return UserSave;
    }

    public string GetCurrentUserId()
    {
        return GetCurrentUserSave().Uid;
    }
    
    /// <summary>
    /// Saves at once and moves the update tick forward, so the id change counts as a fresh
    /// modification.
    /// </summary>
    public void SetCurrentUserId(string id)
    {
        GetCurrentUserSave().Uid = id;
        GetCurrentUserSave().Save();
        TryToSetUpdateTicks();
    }

    /// <summary>
    /// Updates the id and the update tick but does not save; both reach storage on the next Save.
    /// </summary>
    public void SetDeviceID(string value)
    {
        UserSave.Did = value;
        TryToSetUpdateTicks();
    }

    public string GetDeviceID()
    {
        return UserSave.Did;
    }

    public string GetCurrentUserFBId()
    {
        return GetCurrentUserSave().FBid;
    }

    /// <summary>
    /// An empty or null uid counts as missing.
    /// </summary>
    public bool UidExsits()
    {
        return !string.IsNullOrEmpty(GetCurrentUserSave().Uid);
    }

    public bool FBIdExsits()
    {
        // Unlike the other id checks, this guards a missing save and returns false.
        if (UserSave == null)
            return false;

        return !string.IsNullOrEmpty(GetCurrentUserSave().FBid);
    }

    public void SetCurrentUserFBId(string id)
    {
        GetCurrentUserSave().FBid = id;
        GetCurrentUserSave().Save();
        TryToSetUpdateTicks();
    }

    public string GetAdvertiserId()
    {
        return GetCurrentUserSave().AdId;
    }

    public void SetAdvertiserId(string id)
    {
        GetCurrentUserSave().AdId = id;
        GetCurrentUserSave().Save();
    }

    /// <summary>
    /// Creates the id lazily: the first call with none stored makes a new GUID and saves it, and
    /// later calls return that same id until ResetDataId replaces it.
    /// </summary>
    public string GetDataId()
    {
        if (!string.IsNullOrEmpty(GetCurrentUserSave().DataId))
        {
            return GetCurrentUserSave().DataId;
        }
            
        string dataId = Guid.NewGuid().ToString();
        GetCurrentUserSave().DataId = dataId;
        GetCurrentUserSave().Save();

        return dataId;     
    }

    /// <summary>
    /// Replaces any existing id with a new GUID and saves, so later GetDataId calls return the new
    /// one.
    /// </summary>
    public void ResetDataId()
    {
        string dataId = Guid.NewGuid().ToString();
        GetCurrentUserSave().DataId = dataId;
        GetCurrentUserSave().Save();
    }

    public string GetTeamId()
    {
        return UserSave.TeamId;
    }

    public void SetTeamId(string id)
    {
        UserSave.TeamId = id;
        UserSave.Save();
    }

    public bool HaveTeamId()
    {
        return !string.IsNullOrEmpty(UserSave.TeamId);
    }

    public string GetTeamName()
    {
        return UserSave.TeamName;
    }

    public void SetTeamName(string newName)
    {
        UserSave.TeamName = newName;
        UserSave.Save();
    }

    public string GetIconUrl()
    {
        return UserSave.IconUrl;
    }

    public void SetIconUrl(string url)
    {
        UserSave.IconUrl = url;
        UserSave.Save();
    }

    public long GetUpdateTicks()
    {
        return UserSave.Status[(int)UserStatus.StatusType.UpdateTicks];
    }

    public bool TryToSetUpdateTicks()
    {
        return TryToSetUpdateTicks(UnbiasedTime.Instance.Now().Ticks);
    }

    /// <summary>
    /// The update tick only moves forward. For example, with 100 stored, a call with 90 returns
    /// false and changes nothing, while 120 is written. The write goes straight into the array,
    /// without Save and without going through SetStatus.
    /// </summary>
    public bool TryToSetUpdateTicks(long updateTicks)
    {
        if (updateTicks > GetUpdateTicks())
        {
            UserSave.Status[(int)UserStatus.StatusType.UpdateTicks] = updateTicks;
            return true;
        }

        return false;        
    }

    public void AddRewardList(RewardList list)
    {
        UserSave.RewardList.Add(list);
        UserSave.Save();
    }

    public List<RewardList> GetRewardList()
    {
        return UserSave.RewardList;
    }

    public string GetName()
    {
        return UserSave.Name;
    }

    public void SetName(string n)
    {
        // Saves the name and then moves the update tick forward; the tick itself reaches storage
        // with the next Save.
        UserSave.Name = n;
        UserSave.Save();
        TryToSetUpdateTicks();
    }

  

    public string GetInstallsSources()
    {
        return UserSave.InstallsSources;
    }

    public void SetInstallsSources(string installsSources)
    {
        UserSave.InstallsSources = installsSources;
        UserSave.Save();
    }

    public string GetCampaign()
    {
        return UserSave.Campaign;
    }

    public void SetCampaign(string campaign)
    {
        UserSave.Campaign = campaign;
        UserSave.Save();
    }

    public HashSet<string> GetFacebookLike()
    {
        return UserSave.FaceBookLike;
    }

    public string GetFacebookEmail()
    {
        return UserSave.FacebookEmail;
    }

    public void SetFacebookEmail(string n)
    {
        UserSave.FacebookEmail = n;
        UserSave.Save();
    }

    public string GetFeedbackEmail()
    {
        return UserSave.FeedbackEmail;
    }

    public void SetFeedbackEmail(string n)
    {
        UserSave.FeedbackEmail = n;
        UserSave.Save();
    }
    
    public List<byte> GetIcon()
    {
        return UserSave.Icon;
    }

    public void SetIcon(List<byte> icon)
    {
        // Stores the given list itself and saves, then moves the update tick forward.
        UserSave.Icon = icon;
        UserSave.Save();
        TryToSetUpdateTicks();
    }

    /// <summary>
    /// Parses a JSON array of numbers into bytes. An empty or null string changes nothing. Text
    /// that is not a JSON array stores an empty icon. Convert.ToByte throws OverflowException for
    /// numbers outside 0 to 255.
    /// </summary>
    public void SetIconData(string IconData)
    {
        if (!string.IsNullOrEmpty(IconData))
        {
            List<object> raw = Json.Deserialize(IconData) as List<object>;
            List<byte> icon = new List<byte>();
            if (raw != null)
            {
                foreach (object o in raw)
                {
                    icon.Add(Convert.ToByte(o));
                }
            }
            SetIcon(icon);
        }
    }

    /// <summary>
    /// The inverse of SetIconData: an empty icon gives string.Empty, anything else a JSON array of
    /// numbers.
    /// </summary>
    public string GetIconData()
    {
        if (UserSave.Icon.Count == 0)
            return string.Empty;

        return Json.Serialize(UserSave.Icon);
    }

    public string GetActiveTime()
    {
        return UserSave.ActiveTime;
    }

    /// <summary>
    /// Changes the value and the update tick without saving; both are stored by the next Save.
    /// </summary>
    public void SetActiveTime(string time)
    {
        UserSave.ActiveTime = time;
        TryToSetUpdateTicks();
    }

    public string GetVersion()
    {
        return UserSave.Version;
    }

    public void SetVersion(string v)
    {
        UserSave.Version = v;
        UserSave.Save();
    }

    public string GetSaleVersion()
    {
        return UserSave.SaleVersion;
    }

    public void SetSaleVersion(string v)
    {
        UserSave.SaleVersion = v;
        UserSave.Save();
    }

    public long GetCurrentDay()
    {
        return GetStatus(UserStatus.StatusType.CurrentDay);
    }

    public long GetCurrentMonth()
    {
        return GetStatus(UserStatus.StatusType.CurrentMonth);
    }

    public long GetCurrentYear()
    {
        return GetStatus(UserStatus.StatusType.CurrentYear);
    }

    /// <summary>
    /// Compares the stored day, month and year with the unbiased local date. Any difference counts
    /// as a new day, including a clock moved back. Without a save the answer is false.
    /// </summary>
    public bool IsANewDay()
    {
        DateTime now = UnbiasedTime.Instance.Now();

        if (UserSave == null)
            return false;

        bool isANewDay = (GetCurrentDay() != now.Day || GetCurrentMonth() != now.Month || GetCurrentYear() != now.Year);

        if (isANewDay)
        {
            GameDebug.Log("Year is " + now.Year + " month is " + now.Month + " day is " + now.Day);
            GameDebug.Log("Year is " + GetCurrentYear() + " month is " + GetCurrentMonth() + " day is " + GetCurrentDay());
        }
        return isANewDay;
    }

    /// <summary>
    /// Stores today's date, so IsANewDay returns false until the date changes, and raises
    /// MapAdsUpdateEvent.
    /// </summary>
    public void UpdateCurrentDay()
    {
        DateTime now = UnbiasedTime.Instance.Now();

        SetStatus(UserStatus.StatusType.CurrentDay, now.Day);
        SetStatus(UserStatus.StatusType.CurrentMonth, now.Month);
        SetStatus(UserStatus.StatusType.CurrentYear, now.Year);

        CitrusEventManager.instance.Raise(new MapAdsUpdateEvent());
    }

    /// <summary>
    /// Daily reset of per-day counters. The IAP estimate runs first; then today's fail count feeds
    /// the fail-a-lot streak, which FailPackageValid reads. CheckLogin runs last and updates the
    /// login streaks.
    /// </summary>
    public void UpdateStatusHistory()
    {
        FixIAPSyncBug();

        int failToday = (int)GetFailTimeToday();
        // For example, 12 fails yesterday extends the streak by one, while 9 breaks it back to 0.
        if (failToday >= 10)
        {
            SetFailALotCount(GetFailALotCount() + 1);
        }
        else
        {
            SetFailALotCount(0);
        }

        SetFailTimeToday(0);

        // A timer of -1, set by ResetPackageTimer, closes the fail package for the rest of the
        // day; it goes back to 0 here so the package can trigger again.
        if (GetFailPackageTimer() < 0)
        {
            SetFailPackageTimer(0);
        }

        SetAdFreeHammerTime(0);
        SetAdFreeStaminaTime(0);
        SetAdCoinShopTime(0);
        SetAdInterTime(0);

        SetStarterPackPopupStatus(0);
        SetFreeSkinAdCount(0);
        SetPlusFiveAdCount(0);
        SetMapAdCount(0);
        SetFeedbackDaily(0);
        SetFreeStaminaCount(0);
        SetSkinUses(0);
        SetFreeClawCount(0);
        SetClawMachinePopup(0);
        SetTotalSessionToday(0);

        // Refills the daily event tickets to fixed amounts: 2 Christmas tickets, 3 sunflower
        // tickets and 1 Christmas ad ticket.
        SetChristmasTicket(2);
        SetSunflowerTicket(3);
        SetChristmasAdTicket(1);
        SetChristmasPurchasedTicket(0);

        // Both weekly card status slots are cleared, whichever card type is active.
        SetWeeklyCardStatus1(0);
        SetWeeklyCardStatus2(0);
        SetDoubleCoinStatus(0);
        SetChristmasTreeStatus(0);
        SetPurchaseCountToday(0);

        SetLastPackSaleId(-1);
        SetLastPackSaleTick(0);

        CheckLogin();
    }

    /// <summary>
    /// When a maximum IAP is on record but the stored IAP value is 0, estimates the value as count
    /// × max / 2 in integer math. For example, count 3 and max 99 give 148.
    /// </summary>
    public void FixIAPSyncBug()
    {
        int max = (int)Instance.GetIAPMax();
        int value = Instance.GetIAPValue();
        int iapCount = Instance.GetIAPCount();

        GameDebug.Log("max is " + max + " value is " + value + " iap count is " + iapCount);
        //if it is a new day, then we should force iap value to be sync with server
        if (max > 0 && value == 0)
        {
            Instance.SetIAPValue(iapCount * max / 2);
        }
    }

    /// <summary>
    /// Accepts a subscription tick only if it is more than ten minutes after the last accepted one.
    /// For example, with the last one at 12:00, a tick at 12:05 is refused and one at 12:11 is
    /// accepted. An accepted tick is stored, adds one to the instant bonus count, and clears the
    /// type-1 weekly card status.
    /// </summary>
    public bool UpdateSubscriptionInfo(long currentTick)
    {
        long lastTick = Instance.GetLastSubscriptionTick();

        GameDebug.Log("Last tick is " + lastTick);
        GameDebug.Log("Current tick is " + currentTick);

        DateTime lastTime = DateTime.MinValue;
        DateTime lastTick10Min = lastTime.AddTicks(lastTick).AddMinutes(10);

        if (lastTick10Min.CompareTo(DateTime.MinValue.AddTicks(currentTick)) < 0)  // addedTime > lastTime
        {
            Instance.SetLastSubscriptionTick(currentTick);
            Instance.SetSubscriptionInstantBonusTime(Instance.GetSubscriptionInstantBonusTime() + 1);
            Instance.SetWeeklyCardStatus1(0);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs only in the GameStarting scene. Out of tickets with no timer: starts the timer and
    /// clears progress. Tickets left with a timer still set: clears the timer. Out of tickets with
    /// a timer: after eight hours the timer is cleared and the tickets refill to 3. Tickets left
    /// with no timer: nothing changes.
    /// </summary>
    public void CheckChickTicketRefresh()
    {
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameStarting)
        {
            int ticket = GetChickTicket();
            long dataTime = GetChickTick();
            DateTime current = UnbiasedTime.Instance.Now();
            if (ticket == 0 && dataTime == 0)
            {
                SetChickProgress(0);
                SetChickTick(current.Ticks);
            }
            else if (ticket > 0 && dataTime > 0)
            {
                SetChickTick(0);
            }
            else if (ticket == 0 && dataTime > 0)
            {

                DateTime tick = DateTime.MinValue;
                tick = tick.AddTicks(dataTime);
                if (tick.AddHours(8).CompareTo(current) < 0)
                {
                    SetChickTick(0);
                    SetChickTicket(3);
                }
            }
        }
    }

    /// <summary>
    /// While an event runs, finds the next Tuesday after the last recorded tick and resets the
    /// cycle once the current time passes it; the tick is then moved to now. Outside an event,
    /// every call resets the cycle.
    /// </summary>
    public void UpdateEvent(DateTime currentTime)
    {
        if (GameLevelManager.Instance.IsInEvent)
        {
            long lastTick = Instance.GetLastEventTick();
            DateTime lastTime = new DateTime();
            lastTime = lastTime.AddTicks(lastTick);
            int dayOfWeek = (int)lastTime.DayOfWeek;
            int delta;
            // Days to the next Tuesday: Sunday (0) gives 2, Monday (1) gives 1, Tuesday (2) gives
            // 7, Saturday (6) gives 3. AddDays keeps the time of day, so the cutoff falls at that
            // time on the Tuesday, not at midnight.
            if (dayOfWeek == 0 || dayOfWeek == 1)
            {
                delta = 2 - dayOfWeek;
            }
            else
            {
                delta = 9 - dayOfWeek;
            }

            if (currentTime.CompareTo(lastTime.AddDays(delta)) > 0)
            {
                UpdateEventCycle();
            }
            Instance.SetLastEventTick(currentTime.Ticks);
        }
        else
        {
            UpdateEventCycle();
        }
    }

    /// <summary>
    /// Sets sunflower and chick event state back to the start, with full tickets of 3;
    /// SetTotalSunflower also starts the sunflower score coroutine.
    /// </summary>
    private void UpdateEventCycle()
    {
        SetSunflowerProgress(0);
        SetSunflowerTicket(3);
        SetTotalSunflower(0);
        SetChickStatus(0);
        SetChickProgress(0);
        SetChickTicket(3);
        SetChickTick(0);
    }

    /// <summary>
    /// Looks achievements up by key i, so it relies on keys 0 to Count−1; only entries of type
    /// Normal go back to -1.
    /// </summary>
    private void ResetNeededAchievements()
    {
        Dictionary<int, GameDataManager.IDataWrapper> achievementList = GameAchievementManager.Instance.AchievementDic;
        for (int i = 0; i < achievementList.Count; ++i)
        {
            GameDataAchievement data = achievementList[i] as GameDataAchievement;
            if (data.Achievement.Type == (int)GameAchievementManager.AchievementType.Normal)
            {
                SetAchievement(i, -1);
            }
        }
    }

    public void ProcessFacebookReward()
    {
        Instance.SetFacebookReward(1);
    }

    public void SetFeedback(long value)
    {
        SetStatus(UserStatus.StatusType.FeedbackTimes, value);
    }

    public long GetFeedback()
    {
        return GetStatus(UserStatus.StatusType.FeedbackTimes);
    }

    public void SetStarterPackPopupStatus(long value)
    {
        SetStatus(UserStatus.StatusType.StarterPackPopup, value);
    }

    public long GetStarterPackPopupStatus()
    {
        return GetStatus(UserStatus.StatusType.StarterPackPopup);
    }

    public void SetStarterPackPopupCount(long value)
    {
        SetStatus(UserStatus.StatusType.StarterPackPopupCount, value);
    }

    public long GetStarterPackPopupCount()
    {
        return GetStatus(UserStatus.StatusType.StarterPackPopupCount);
    }

    public void SetFeedbackDaily(long value)
    {
        SetStatus(UserStatus.StatusType.FeedbackTimesDaily, value);
    }

    public long GetFeedbackDaily()
    {
        return GetStatus(UserStatus.StatusType.FeedbackTimesDaily);
    }

    public void SetFreeStaminaCount(long value)
    {
        SetStatus(UserStatus.StatusType.FreeStaminaCount, value);
    }

    public long GetFreeStaminaCount()
    {
        return GetStatus(UserStatus.StatusType.FreeStaminaCount);
    }

    public void SetFreeStaminaTicks(long value)
    {
        SetStatus(UserStatus.StatusType.FreeStaminaTicks, value);
    }

    public long GetFreeStaminaTicks()
    {
        return GetStatus(UserStatus.StatusType.FreeStaminaTicks);
    }

    public void SetAskLifeTick(long value)
    {
        SetStatus(UserStatus.StatusType.AskLifeTick, value);
    }

    public long GetAskLifeTick()
    {
        return GetStatus(UserStatus.StatusType.AskLifeTick);
    }

    public void SetMaxTeamMember(int value)
    {
        SetStatus(UserStatus.StatusType.MaxTeamMember, value);
    }

    public int GetMaxTeamMember()
    {
        return (int)GetStatus(UserStatus.StatusType.MaxTeamMember);
    }

    public void SetCurrentTeamMember(int value)
    {
        SetStatus(UserStatus.StatusType.CurrentTeamMember, value);
    }

    public int GetCurrentTeamMember()
    {
        return (int)GetStatus(UserStatus.StatusType.CurrentTeamMember);
    }

    public void SetTeamHelps(int value)
    {
        SetStatus(UserStatus.StatusType.TeamHelps, value);
    }

    public int GetTeamHelps()
    {
        return (int)GetStatus(UserStatus.StatusType.TeamHelps);
    }

    public void SetTeamInvites(int value)
    {
        SetStatus(UserStatus.StatusType.TeamInvites, value);
    }

    public int GetTeamInvites()
    {
        return (int)GetStatus(UserStatus.StatusType.TeamInvites);
    }

    public void SetTeamReceives(int value)
    {
        SetStatus(UserStatus.StatusType.TeamReceives, value);
    }

    public int GetTeamReceives()
    {
        return (int)GetStatus(UserStatus.StatusType.TeamReceives);
    }

    public void SetSessionCount(long value)
    {
        SetStatus(UserStatus.StatusType.SessionCount, value);
    }

    public long GetSessionCount()
    {
        return GetStatus(UserStatus.StatusType.SessionCount);
    }

    protected void SetRegisterDate(long value)
    {
        SetStatus(UserStatus.StatusType.RegisterDate, value);
    }

    public long GetRegisterDate()
    {
        return GetStatus(UserStatus.StatusType.RegisterDate);
    }

    public void SetABTestId(long value)
    {
        SetStatus(UserStatus.StatusType.ABTestId, value);
    }

    public long GetABTestId()
    {
        return GetStatus(UserStatus.StatusType.ABTestId);
    }

    public void SetRatingMaxLevel(long value)
    {
        SetStatus(UserStatus.StatusType.RatingMaxLevel, value);
    }

    public long GetRatingMaxLevel()
    {
        return GetStatus(UserStatus.StatusType.RatingMaxLevel);
    }

    public void SetRatingTime(long value)
    {
        SetStatus(UserStatus.StatusType.RatingTime, value);
    }

    public long GetRatingTime()
    {
        return GetStatus(UserStatus.StatusType.RatingTime);
    }

    public void SetFBLikeTime(long value)
    {
        SetStatus(UserStatus.StatusType.FBLikeTime, value);
    }

    public long GetFBLikeTime()
    {
        return GetStatus(UserStatus.StatusType.FBLikeTime);
    }

    public void SetTotalPlayCountBefore(long value)
    {
        SetStatus(UserStatus.StatusType.TotalPlayCountBefore, value);
    }

    public long GetTotalPlayCountBefore()
    {
        return GetStatus(UserStatus.StatusType.TotalPlayCountBefore);
    }

    public void SetTotalPlayCount(long value)
    {
        SetStatus(UserStatus.StatusType.TotalPlayCount, value);
    }

    public long GetTotalPlayCount()
    {
        return GetStatus(UserStatus.StatusType.TotalPlayCount);
    }

    public void SetLevelModification(long value)
    {
        SetStatus(UserStatus.StatusType.LevelModification, value);
    }

    public long GetLevelModification()
    {
        return GetStatus(UserStatus.StatusType.LevelModification);
    }

    public void SetTotalRewardedStartTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalRewardedStartTime, value);
    }

    public long GetTotalRewardedStartTime()
    {
        return GetStatus(UserStatus.StatusType.TotalRewardedStartTime);
    }

    public void SetTotalRewardedEndTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalRewardedEndTime, value);
    }

    public long GetTotalRewardedEndTime()
    {
        return GetStatus(UserStatus.StatusType.TotalRewardedEndTime);
    }
    public void SetTotalInterCount(long value)
    {
        SetStatus(UserStatus.StatusType.TotalInterCount, value);
    }

    public long GetTotalInterCount()
    {
        return GetStatus(UserStatus.StatusType.TotalInterCount);
    }
    public void SetTotalInterTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalInterTime, value);
    }

    public long GetTotalInterTime()
    {
        return GetStatus(UserStatus.StatusType.TotalInterTime);
    }

    public void SetValentineCount(long value)
    {
        SetStatus(UserStatus.StatusType.ValentinePackageCount, value);
    }

    public long GetValentineCount()
    {
        return GetStatus(UserStatus.StatusType.ValentinePackageCount);
    }

    public void SetLastWeekEndSaleTick(long value)
    {
        SetStatus(UserStatus.StatusType.LastWeekEndSaleTick, value);
    }

    public long GetLastWeekEndSaleTick()
    {
        return GetStatus(UserStatus.StatusType.LastWeekEndSaleTick);
    }

    public void SetLastEventTick(long value)
    {
        SetStatus(UserStatus.StatusType.LastEventTick, value);
    }

    public long GetLastEventTick()
    {
        return GetStatus(UserStatus.StatusType.LastEventTick);
    }

    public void SetPurchaseCountToday(long value)
    {
        SetStatus(UserStatus.StatusType.PurchaseCountToday, value);
    }

    public long GetPurchaseCountToday()
    {
        return GetStatus(UserStatus.StatusType.PurchaseCountToday);
    }

    /// <summary>
    /// Allowed once at least five days have passed since the last weekend sale tick. An unset tick
    /// (0) reads as year 1 and so allows it; a tick in the future refuses it.
    /// </summary>
    public bool CanPurchaseWeekEndSale()
    {
        long lastTick = GetLastWeekEndSaleTick();
        DateTime lastTime = DateTime.MinValue;
        lastTime = lastTime.AddTicks(lastTick);
        DateTime current = UnbiasedTime.Instance.Now();
        if (DateTime.Compare(current, lastTime) > 0)
        {
            if ((current - lastTime).TotalDays >= 5)
            {
                return true;
            }
        }

        return false;
    }

    public void SetFailTimeToday(long value)
    {
        SetStatus(UserStatus.StatusType.FailTimeToday, value);
    }

    public long GetFailTimeToday()
    {
        return GetStatus(UserStatus.StatusType.FailTimeToday);
    }

    public void SetFailALotCount(long value)
    {
        SetStatus(UserStatus.StatusType.FailALotCount, value);
    }

    public long GetFailALotCount()
    {
        return GetStatus(UserStatus.StatusType.FailALotCount);
    }

    public void SetFailPackageTimer(long value)
    {
        SetStatus(UserStatus.StatusType.FailPackageTimer, value);
    }

    public long GetFailPackageTimer()
    {
        return GetStatus(UserStatus.StatusType.FailPackageTimer);
    }

    /// <summary>
    /// Fails are counted only while the package timer is 0 or an active time stamp, not after it
    /// was closed with -1 for the day.
    /// </summary>
    public void IncreaseFailTime()
    {
        if (GetFailPackageTimer() >= 0)
        {
            SetFailTimeToday(GetFailTimeToday() + 1);
        }
    }

    /// <summary>
    /// -1 closes the fail package until UpdateStatusHistory lifts it back to 0; the streak and
    /// today's count start again from zero.
    /// </summary>
    public void ResetPackageTimer()
    {
        SetFailPackageTimer(-1);
        SetFailALotCount(0);
        SetFailTimeToday(0);
    }

    /// <summary>
    /// A positive timer is the time the offer opened, and the offer stays valid for 24 hours before
    /// being closed. At 0, with IAPMax at most 200, the offer opens when the streak is 3 or more,
    /// or when it is 2 with at least 10 fails today. For example, a streak of 2 with 12 fails today
    /// opens it. At -1 the result is always false.
    /// </summary>
    public bool FailPackageValid()
    {
        long packageTimer = GetFailPackageTimer();
        if (packageTimer > 0)
        {
            DateTime last;
            DateTime packageTime = DateTime.MinValue;
            packageTime = packageTime.AddTicks(packageTimer);
            last = packageTime.AddHours(24);
            if (last.CompareTo(UnbiasedTime.Instance.Now()) < 0)
            {
                ResetPackageTimer();
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (packageTimer == 0 && GetIAPMax() <= 200)
        {
            // && binds tighter than ||, so this reads as (streak ≥ 3) or (streak == 2 and today ≥
            // 10).
            if (GetFailALotCount() >= 3 || 
                GetFailALotCount() == 2 && GetFailTimeToday() >= 10)
            {
                Singleton<BIUtility>.Instance.StartExclusive();
                SetFailPackageTimer(UnbiasedTime.Instance.Now().Ticks);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns 6 until a starter pack time is recorded; after that returns the stored next pack,
    /// capped at 5. For example, a stored 7 gives 5.
    /// </summary>
    public int FindNextValidPack()
    {
        if (Instance.GetStarterPackTime() == 0)
        {
            return 6;   
        }
        return Mathf.Min(Instance.GetNextPack(), 5);
    }

    public void SetRatingReward(long value)
    {
        SetStatus(UserStatus.StatusType.RatingReward, value);
    }

    public long GetRatingReward()
    {
        return GetStatus(UserStatus.StatusType.RatingReward);
    }

    public void SetFBLikeReward(long value)
    {
        SetStatus(UserStatus.StatusType.FBLikeReward, value);
    }

    public long GetFBLikeReward()
    {
        return GetStatus(UserStatus.StatusType.FBLikeReward);
    }

    public long GetLastUsedCharId()
    {
        return GetStatus(UserStatus.StatusType.LastUsedCharId);
    }

    public void SetLastUsedCharId(long value)
    {
        SetStatus(UserStatus.StatusType.LastUsedCharId, value);
    }

    public long GetLastUsedOwnedCharId()
    {
        return GetStatus(UserStatus.StatusType.LastUsedOwnedCharId);
    }

    public void SetLastUsedOwnedCharId(long value)
    {
        SetStatus(UserStatus.StatusType.LastUsedOwnedCharId, value);
    }

    public void SetLastDailyBonusDays(long value)
    {
        SetStatus(UserStatus.StatusType.LastDailyBonusDays, value);
    }

    public long GetLastDailyBonusDays()
    {
        return GetStatus(UserStatus.StatusType.LastDailyBonusDays);
    }

    public void SetAdFreeHammerTime(long value)
    {
        SetStatus(UserStatus.StatusType.AdFreeHammerTime, value);
    }

    public long GetAdFreeHammerTime()
    {
        return GetStatus(UserStatus.StatusType.AdFreeHammerTime);
    }

    public void SetAdFreeHammerTick(long value)
    {
        SetStatus(UserStatus.StatusType.AdFreeHammerTick, value);
    }

    public long GetAdFreeHammerTick()
    {
        return GetStatus(UserStatus.StatusType.AdFreeHammerTick);
    }

    public void SetAdCoinShopTime(long value)
    {
        SetStatus(UserStatus.StatusType.AdCoinShopTime, value);
    }

    public long GetAdCoinShopTime()
    {
        return GetStatus(UserStatus.StatusType.AdCoinShopTime);
    }

    public void SetAdCoinShopTick(long value)
    {
        SetStatus(UserStatus.StatusType.AdCoinShopTick, value);
    }

    public long GetAdCoinShopTick()
    {
        return GetStatus(UserStatus.StatusType.AdCoinShopTick);
    }

    public void SetAdFreeStaminaTime(long value)
    {
        SetStatus(UserStatus.StatusType.AdFreeStaminaTime, value);
    }

    public long GetAdFreeStaminaTime()
    {
        return GetStatus(UserStatus.StatusType.AdFreeStaminaTime);
    }

    public void SetAdFreeStaminaTick(long value)
    {
        SetStatus(UserStatus.StatusType.AdFreeStaminaTick, value);
    }

    public long GetAdFreeStaminaTick()
    {
        return GetStatus(UserStatus.StatusType.AdFreeStaminaTick);
    }

    public void SetLastSubscriptionTick(long value)
    {
        SetStatus(UserStatus.StatusType.LastSubscriptionTick, value);
    }

    public long GetLastSubscriptionTick()
    {
        return GetStatus(UserStatus.StatusType.LastSubscriptionTick);
    }

    public void SetSubscriptionInstantBonusTime(long value)
    {
        SetStatus(UserStatus.StatusType.SubscriptionInstantBonusTime, value);
    }

    public int GetSubscriptionInstantBonusTime()
    {
        return (int)GetStatus(UserStatus.StatusType.SubscriptionInstantBonusTime);
    }

    public void SetAdInterTime(long value)
    {
        SetStatus(UserStatus.StatusType.AdInterTime, value);
    }

    public long GetAdInterTime()
    {
        return GetStatus(UserStatus.StatusType.AdInterTime);
    }

    public void SetAdInterTick(long value)
    {
        SetStatus(UserStatus.StatusType.AdInterTick, value);
    }

    public long GetAdInterTick()
    {
        return GetStatus(UserStatus.StatusType.AdInterTick);
    }

    public void SetOutOfLifeTime(long value)
    {
        SetStatus(UserStatus.StatusType.OutOfLifeTime, value);
    }

    public long GetOutOfLifeTime()
    {
        return GetStatus(UserStatus.StatusType.OutOfLifeTime);
    }

    public long GetTotalStaminaPurchaseTime()
    {
        return GetStatus(UserStatus.StatusType.TotalStaminaPurchaseTime);
    }

    public void SetTotalStaminaPurchaseTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalStaminaPurchaseTime, value);
    }

    public long GetTotalStaminaIAPTime()
    {
        return GetStatus(UserStatus.StatusType.TotalStaminaIAPTime);
    }

    public void SetTotalStaminaIAPTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalStaminaIAPTime, value);
    }

    public long GetTotalHammerPurchaseTime()
    {
        return GetStatus(UserStatus.StatusType.TotalHammerPurchaseTime);
    }

    public void SetTotalHammerPurchaseTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalHammerPurchaseTime, value);
    }

    public long GetTotalHammerIAPTime()
    {
        return GetStatus(UserStatus.StatusType.TotalHammerIAPTime);
    }

    public void SetTotalHammerIAPTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalHammerIAPTime, value);
    }

    public long GetTotalFailTime()
    {
        return GetStatus(UserStatus.StatusType.TotalFailTime);
    }

    public void SetTotalFailTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalFailTime, value);
    }

    public long GetTotalSessionToday()
    {
        return GetStatus(UserStatus.StatusType.TotalSessionToday);
    }

    public void SetTotalSessionToday(long value)
    {
        SetStatus(UserStatus.StatusType.TotalSessionToday, value);
    }

    public long GetLevelStartTick()
    {
        return GetStatus(UserStatus.StatusType.LevelStartTick);
    }

    public void SetLevelStartTick(long value)
    {
        SetStatus(UserStatus.StatusType.LevelStartTick, value);
    }

    public long GetLevelTrialTick()
    {
        return GetStatus(UserStatus.StatusType.LevelTrialTick);
    }

    public void SetLevelTrialTick(long value)
    {
        SetStatus(UserStatus.StatusType.LevelTrialTick, value);
    }

    public long GetHalloweenEvent()
    {
        return GetStatus(UserStatus.StatusType.HalloweenEvent);
    }

    public void SetHalloweenEvent(long value)
    {
        SetStatus(UserStatus.StatusType.HalloweenEvent, value);
    }

    public long GetChristmasEvent()
    {
        return GetStatus(UserStatus.StatusType.ChristmasEvent);
    }

    public void SetChristmasEvent(long value)
    {
        SetStatus(UserStatus.StatusType.ChristmasEvent, value);
    }

    public long GetLastPlayTick()
    {
        return GetStatus(UserStatus.StatusType.LastPlayTick);
    }

    public void SetLastPlayTick(long value)
    {
        SetStatus(UserStatus.StatusType.LastPlayTick, value);
    }

    public int GetTotalChallengeTime()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalChallengeTime);
    }

    public void SetTotalChallengeTime(long value)
    {
        SetStatus(UserStatus.StatusType.TotalChallengeTime, value);
    }

    public int GetEnterThemeTrigger()
    {
        return (int)GetStatus(UserStatus.StatusType.EnterThemeTrigger);
    }

    public void SetEnterThemeTrigger(long value)
    {
        SetStatus(UserStatus.StatusType.EnterThemeTrigger, value);
    }

    public int GetCardRenewStatus()
    {
        return (int)GetStatus(UserStatus.StatusType.CardRenewStatus);
    }

    public void SetCardRenewStatus(long value)
    {
        SetStatus(UserStatus.StatusType.CardRenewStatus, value);
    }

    public int GetCardSaleNotif()
    {
        return (int)GetStatus(UserStatus.StatusType.CardSaleNotif);
    }

    public void SetCardSaleNotif(long value)
    {
        SetStatus(UserStatus.StatusType.CardSaleNotif, value);
    }

    public long GetCardSaleTick()
    {
        return GetStatus(UserStatus.StatusType.CardSaleTick);
    }

    public void SetCardSaleTick(long value)
    {
        SetStatus(UserStatus.StatusType.CardSaleTick, value);
    }

    public int GetTotalWeekly()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalWeekly);
    }

    public void SetTotalWeekly(long value)
    {
        SetStatus(UserStatus.StatusType.TotalWeekly, value);
    }

    public int GetLastPackSaleId()
    {
        return (int)GetStatus(UserStatus.StatusType.LastPackSaleId);
    }

    public void SetLastPackSaleId(long value)
    {
        SetStatus(UserStatus.StatusType.LastPackSaleId, value);
    }

    public int GetStarterPackTime()
    {
        return (int)GetStatus(UserStatus.StatusType.StarterPackTime);
    }

    public void SetStarterPackTime(long value)
    {
        SetStatus(UserStatus.StatusType.StarterPackTime, value);
    }

    public long GetLastPackSaleTick()
    {
        return GetStatus(UserStatus.StatusType.LastPackSaleTick);
    }

    public void SetLastPackSaleTick(long value)
    {
        SetStatus(UserStatus.StatusType.LastPackSaleTick, value);
    }

    public string GetCurrentThemeType()
    {
        // Falls back to "Classic" when no save is loaded; otherwise returns the stored theme as
        // is.
        if (UserSave == null)
            return "Classic";

        return UserSave.Theme;
    }

    public void SetCurrentThemeType(string value)
    {
        UserSave.Theme = value;
        UserSave.Save();
    }

    public bool HaveObtainedTheme(string themeName)
    {
        return UserSave.ObtainedThemes.Contains(themeName);
    }

    public bool HaveObtainedThemeIndex(int themeNameIndex)
    {
        return UserSave.ObtainedThemeIndex.Contains(themeNameIndex);
    }

    public void RemoveThemeIndex(int index)
    {
        UserSave.ObtainedThemeIndex.Remove(index);
        UserSave.Save();
    }

    /// <summary>
    /// Adds the name only if it is new, but saves in both cases.
    /// </summary>
    public void ObtainTheme(string themeName)
    {
        if (!UserSave.ObtainedThemes.Contains(themeName))
        {
            UserSave.ObtainedThemes.Add(themeName);
        }

        UserSave.Save();
    }

    public List<int> GetAllDoubleCoin()
    {
        return UserSave.DoubleCoin;
    }

    /// <summary>
    /// Replaces the stored ids with the server's numbers and saves; ResetAllDoubleCoin below clears
    /// without saving.
    /// </summary>
    public void SetAllDoubleCoin(List<JSONObject> doubleCoin)
    {
        UserSave.DoubleCoin.Clear();
        for (int i = 0; i < doubleCoin.Count; ++i)
        {
            UserSave.DoubleCoin.Add((int)(doubleCoin[i].n));
        }
        UserSave.Save();
    }

    public void ResetAllDoubleCoin()
    {
        UserSave.DoubleCoin.Clear();
    }

    /// <summary>
    /// Id 0 reads as not purchased even if 0 is in the list.
    /// </summary>
    public bool HavePurchasedDoubleCoin(int id)
    {
        if (id == 0)
        {
            return false;
        }

        return UserSave.DoubleCoin.Contains(id);
    }

    /// <summary>
    /// Adds an id only if it is new, saving only in that case.
    /// </summary>
    public void PurchasedDoubleCoin(int id)
    {
        if (!UserSave.DoubleCoin.Contains(id))
        {
            UserSave.DoubleCoin.Add(id);
            UserSave.Save();
        }
    }

    /// <summary>
    /// True once six or more ids are stored.
    /// </summary>
    public bool HaveAllDoubleCoin()
    {
        return (UserSave.DoubleCoin.Count >= 6);
    }

    /// <summary>
    /// Pads each list to the size the current game data needs: achievements and comics with -1,
    /// unlocks with 0, tutorials with -1. Lists are never shortened, so extra entries are kept.
    /// This sizing lets the index-based setters above write without going out of range. It then
    /// saves.
    /// </summary>
    public void RefreshStatus()
    {
        int achievementMax = GameAchievementManager.Instance.AchievementDic.Count;
        while (GetAchievements().Count < achievementMax)
        {
            UserSave.Achievements.Add(-1);
        }

        int comicMax = GameComicManager.Instance.ComicDic.Count;
        while (GetComics().Count < comicMax)
        {
            UserSave.Comics.Add(-1);
        }

        int petCount = GameSkillManager.Instance.GetPetCount();
        while (GetUnlocks().Count < petCount)
        {
            UserSave.Unlocks.Add(0);
        }

        int chapterMax = GameTutorialManager.Instance.GetChapterMax();
        while (GetTutorials().Count < chapterMax)
        {
            UserSave.Tutors.Add(-1);
        }

        UserSave.Save();
    }

    /// <summary>
    /// Uses the configured unlimited stamina duration, in minutes.
    /// </summary>
    public void AddUnlimited()
    {
        AddUnlimited(GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.UnlimitedStaminaDuration).Value);
    }

    /// <summary>
    /// First tops stamina up to the limit if it is below. Then sets or extends the unlimited
    /// expiry: if none is active, the expiry is now plus the given minutes; otherwise the minutes
    /// are added to the existing expiry. For example, 30 minutes left plus 60 gives 90 minutes from
    /// now.
    /// </summary>
    public void AddUnlimited(double minutes)
    {
        int staminaCap = UserItemManager.Instance.GetCount(4);
        int diff = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.StaminaLimit).Value;

        if (staminaCap < diff)
        {
            UserItemManager.Instance.TryToAddStamina(diff - staminaCap);
        }

        TimeSpan formerTicks = TimeSpan.FromMinutes(minutes);
        if (!Instance.HaveUnlimitedStamina())
        {
            Instance.SetUnlimitedStaminaTicks((UnbiasedTime.Instance.Now() + formerTicks).Ticks);   
        }
        else
        {
            Instance.SetUnlimitedStaminaTicks(Instance.GetUnlimitedStaminaTicks() + formerTicks.Ticks);
        }

        // Remaining time is the stored expiry minus the current local time, logged only for
        // debugging.
        TimeSpan remainingTime = DateTime.MinValue.AddTicks(Instance.GetUnlimitedStaminaTicks()) - UnbiasedTime.Instance.Now();

        GameDebug.Log("You still have " + remainingTime.Hours + " hours and " + remainingTime.Minutes + " unlimited time");
    }
}
