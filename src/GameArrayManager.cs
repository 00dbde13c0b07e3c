/*
 * Keeps a lazily created shared map of integer-list rows from the "Array" schema, keyed by
 * ArrayIndex values, and answers gameplay questions from those rows. The level checks test whether
 * a level number appears in that prompt's row. The ticket price indexes its row by how many
 * tickets the player has bought. The reward getters return a row, or a fixed four-number list when
 * the row is absent. Every lookup reads ArrayDic, which is filled only when Instance first runs
 * Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameArrayManager
{
    public enum ArrayIndex
    {
        NeedRating = 0,
        StarterPackRechargeCounter = 1,
        ChristmasTicketPrices = 2,
        NeedStarterPack = 3,
        NeedCardSale = 4,
        NeedFB = 5,

        WelcomeBackReward_0 = 6,
        WelcomeBackReward_1 = 7,
        WelcomeBackReward_2 = 8,
        NeedFBLike = 9,

        ChickReward_0 = 10,
        ChickReward_1 = 11,
        ChickReward_2 = 12,

        /// <summary>
        /// ShowCash jumps to 20; values 13 to 19 have no name here.
        /// </summary>
        ShowCash = 20,
    }

    private static string SchemaArray = "Array";

    private static GameArrayManager sSelf;
    public Dictionary<int, GameDataManager.IDataWrapper> ArrayDic;

    public GameArrayManager(){}

    public static GameArrayManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameArrayManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    void Init()
    {
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEArrayData, GameDataArray>(GameArrayManager.SchemaArray);
        ArrayDic = GameDataManager.Instance.GetDataMap(GameArrayManager.SchemaArray);
    }

    public bool NeedRatingInLevel(int level)
    {
        // The rating prompt is skipped for any level at or below the stored rating level. With a
        // stored value of 12, level 12 returns false before the row is read.
        if (level <= UserStatusManager.Instance.GetRatingMaxLevel())//Rating过了不再弹
            return false;
        GameDataArray optD = ArrayDic[(int)ArrayIndex.NeedRating] as GameDataArray;
        if (!optD.Value.Contains(level))
            return false;
        return true;
    }

    public bool NeedStarterPackInLevel(int level)
    {
        GameDataArray optD = ArrayDic[(int)ArrayIndex.NeedStarterPack] as GameDataArray;
        if (!optD.Value.Contains(level))
            return false;
        return true;
    }

    public bool NeedCardSaleInLevel(int level)
    {
        GameDataArray optD = ArrayDic[(int)ArrayIndex.NeedCardSale] as GameDataArray;
        if (!optD.Value.Contains(level))
            return false;
        return true;
    }

    public bool NeedFBInLevel(int level)
    {
        GameDataArray optD = ArrayDic[(int)ArrayIndex.NeedFB] as GameDataArray;
        if (!optD.Value.Contains(level))
            return false;
        return true;
    }

    public bool NeedFBLikeInLevel(int level)
    {
        // Unlike the other level checks, a missing NeedFBLike row makes every level qualify.
        if (!ArrayDic.ContainsKey((int)ArrayIndex.NeedFBLike))
            return true;
        GameDataArray optD = ArrayDic[(int)ArrayIndex.NeedFBLike] as GameDataArray;
        if (!optD.Value.Contains(level))
            return false;
        return true;
    }

    public int GetChristmasTicketPrice()
    {
        int player_cur_purchased_count = UserStatusManager.Instance.GetChristmasPurchasedTicket();
        GameDataArray optD = ArrayDic[(int)ArrayIndex.ChristmasTicketPrices] as GameDataArray;
        // Prices are indexed by tickets already bought and clamped to the last entry. With row
        // [10, 20, 30], 0 bought gives 10 and 5 bought gives 30.
        if (optD.Value.Count > player_cur_purchased_count)
            return optD.Value[player_cur_purchased_count];
        else
            return optD.Value[optD.Value.Count - 1];
    }

    public List<int> GetWelcomeBackReward(int index)
    {
        // Takes the ArrayIndex values 6, 7 or 8 themselves, not a 0-based slot. Any other index,
        // including 0, returns null.
        if (index == ((int)ArrayIndex.WelcomeBackReward_0)
            || index == ((int)ArrayIndex.WelcomeBackReward_1)
            || index == ((int)ArrayIndex.WelcomeBackReward_2))
        {
            if (ArrayDic.ContainsKey(index))
                return (ArrayDic[(int)index] as GameDataArray).Value;
            else
            {
                // When the row is missing, all three indexes get the same fixed four-number list.
                List<int> lst = new List<int>(4);
                lst.Add(50);
                lst.Add(2);
                lst.Add(0);
                lst.Add(1);
                return lst;
            }
        }
        return null;
    }

    public List<int> GetChickReward(int index)
    {
        // Takes a 0-based slot and offsets it by ChickReward_0, so slot 1 reads key 11. Any other
        // slot returns null.
        if (index == 0 || index == 1 || index == 2)
        {
            if (ArrayDic.ContainsKey(index + (int)ArrayIndex.ChickReward_0))
                return (ArrayDic[index + (int)ArrayIndex.ChickReward_0] as GameDataArray).Value;
            else
            {
                // The fallback shifts with the slot: slot 2 yields [52, 4, 0, 3].
                List<int> lst = new List<int>(4);
                lst.Add(50 + index);
                lst.Add(2 + index);
                lst.Add(0);
                lst.Add(1 + index);
                return lst;
            }
        }
        return null;
    }
}
