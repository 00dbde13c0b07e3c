/*
 * Lazily builds one instance that registers the Event schema as reward levels and turns a
 * sunflower score into a reward level.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEventManager
{
    private static string SchemaEvent = "Event";

    private static GameEventManager sSelf = null;
    public static GameEventManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameEventManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public Dictionary<int, GameDataManager.IDataWrapper> RewardDic;
    private int count;

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEEventData, GameDataEvent>(SchemaEvent);
        this.RewardDic = GameDataManager.Instance.GetDataMap(SchemaEvent);
        // The count is cached once; later changes to the map do not update it.
        count = RewardDic.Count;
    }

    public GameDataEvent GetEventData(int level)
    {
        if(RewardDic.ContainsKey(level))
        {
            return (GameDataEvent)RewardDic[level];
        }
        else
        {
            // An unknown level falls back to key count-1, which is the last level when levels are
            // numbered from zero.
            return (GameDataEvent)RewardDic[count-1];
        }
    }

    public int GetCurrentRewardLevel()
    {
        return GetRewardLevel(UserStatusManager.Instance.GetTotalSunflower());
    }

    /// <summary>
    /// Returns the first level whose Flower threshold is above the score. With thresholds 100, 300
    /// and 600, a score of 350 gives 2, 50 gives 0, and 600 or more gives 3, which equals count.
    /// </summary>
    public int GetRewardLevel(int score)
    {
        int level = 0;
        int flower = score;
        for (;level < count; level++)
        {
            GameDataEvent reward = (GameDataEvent)RewardDic[level];
            if (reward.Flower > flower)
            {
                return level; 
            }
        }
        return level;
    }

    public int GetTotalRewardCount()
    {
        return count;
    }
}
