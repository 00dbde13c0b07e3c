/*
 * Chooses which gift pack to offer from the Giftpack table. GetCurrentPackSale keeps offering the
 * pack stored in user status until its Duration in hours has passed since the stored tick, and
 * returns null after that. With no valid stored id, it picks a random pack whose ranges match the
 * player's largest purchase, average purchase and days since the last purchase or first login. It
 * then stores that id and the current time. CanHavePack gates offers on cleared levels.
 */
using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;

public class GamePackSaleManager
{
    private static GamePackSaleManager sSelf = null;
    private static string SchemaPackSale = "Giftpack";

    public Dictionary<int, GameDataManager.IDataWrapper> PackSaleDic;

    public static GamePackSaleManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GamePackSaleManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDEGiftpackData, GameDataPackSale>(SchemaPackSale);
        PackSaleDic = GameDataManager.Instance.GetDataMap(SchemaPackSale);
    }

    /// <summary>
    /// Try to get Giftpack data for sell
    /// </summary>
    public GameDataPackSale GetCurrentPackSale()
    {
        GameDataPackSale ret = null;

        int id = UserStatusManager.Instance.GetLastPackSaleId();
        long ticks = UserStatusManager.Instance.GetLastPackSaleTick();
        var now = UnbiasedTime.Instance.Now();

        // A stored id that still exists takes priority: if that pack has expired or has no start
        // time, the result is null rather than a new pick.
        if(id >= 0 && PackSaleDic.ContainsKey(id))
        {
            PelviRio.GameDebug.Log("Last Index is " + id);
            ret = PackSaleDic[id] as GameDataPackSale;

            if(ticks < 0)
                return null;
            var start = new System.DateTime();
            var startTime = start.AddTicks(ticks);
            // Duration counts hours, so a start at 09:00 with Duration 24 ends at 09:00 the next
            // day, and nothing is offered once that end is before now.
            var endTime = startTime.AddHours(ret.Duration);
            if(endTime.CompareTo(now) < 0)
                return null;
            return ret;
        }

        long MaxPayValue = UserStatusManager.Instance.GetIAPMax();

        int IAPCount = UserStatusManager.Instance.GetIAPCount();
        // The average uses integer division, so 3 purchases totalling 10 give 3, and zero
        // purchases give 0 instead of dividing by zero.
        long AveragePayValue = IAPCount <= 0 ? 0 : UserStatusManager.Instance.GetIAPValue() / IAPCount;

        System.DateTime lastIAPTime;
        if(IAPCount > 0)
        {
            var lastIAPTicks = UserStatusManager.Instance.GetLastIAPTick();
            var t = System.DateTime.MinValue;
            lastIAPTime = t.AddTicks(lastIAPTicks);
        }
        else
        {
            var firstLoginYear = UserStatusManager.Instance.GetFirstLoginYear();
            var firstLoginDay = UserStatusManager.Instance.GetFirstLoginDay();
            var FirstYear = new System.DateTime((int)firstLoginYear, 1, 1);
            // Without purchases, the reference is the first login, rebuilt from the year and the
            // day of the year, so day 32 gives 1 February.
            lastIAPTime = FirstYear.AddDays(firstLoginDay - 1);
        }
        // Dropping the time of day makes the gap count calendar days.
        System.DateTime lastIAPDate = new System.DateTime(lastIAPTime.Year, lastIAPTime.Month, lastIAPTime.Day);

        int GapDay;
        if(now.CompareTo(lastIAPDate) > 0)
        {
            // The purchase day counts as 1: a purchase yesterday morning, checked at noon today,
            // gives 1 whole day + 1 = 2.
            GapDay = Mathf.Min((int)(now - lastIAPDate).TotalDays + 1, 999); //Max 999 days
        }
        else
        {
            GapDay = 1;//24h will selected
        }

        PelviRio.GameDebug.Log("MaxValue " + MaxPayValue + " Ave Value " + AveragePayValue + " Gap Day " + GapDay);

        List<int> available = new List<int>();

        foreach(KeyValuePair<int, GameDataManager.IDataWrapper> keyValue in PackSaleDic)
        {
            GameDataPackSale data = keyValue.Value as GameDataPackSale;

            // Every range excludes its minimum and includes its maximum, so MinPay 0 with MaxPay
            // 100 accepts 1 to 100 but not 0.
            if(MaxPayValue > data.MinPay && MaxPayValue <= data.MaxPay &&
                AveragePayValue > data.MinAveragePay && AveragePayValue <= data.MaxAveragePay &&
                GapDay > data.MinPayTime && GapDay <= data.MaxPayTime)
            {
                available.Add(keyValue.Key);
            }
        }

        if(available.Count == 0)
            return null;

        // The integer Random.Range excludes its upper bound, so each available position can be
        // drawn.
        var index = available[Random.Range(0, available.Count)];
        PelviRio.GameDebug.Log("The selected Package Index is " + index);
        UserStatusManager.Instance.SetLastPackSaleId(index);
        UserStatusManager.Instance.SetLastPackSaleTick(now.Ticks);
        return PackSaleDic[index] as GameDataPackSale;
    }

    public static bool CanHavePack()
    {
        int needLevel = UserStatusManager.Instance.GetClearedLevel();
        // The first value of ArrayDic entry 4 is the threshold; fewer cleared levels than that
        // offer no pack.
        int firstClaw = (GameArrayManager.Instance.ArrayDic[4] as GameDataArray).Value[0];
        if(needLevel < firstClaw)
            return false;

        return true;
    }
}
