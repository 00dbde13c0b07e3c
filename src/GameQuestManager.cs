/*
 * Serves quest and quest-incident records and deals out quest rewards from a shuffled schedule.
 * InitRewardsDict builds one list per incident row, in key order, with ListNum slots of which up
 * to SelectNum are set to 1. GetQuestRewards reads one slot per call, moving down the rows and
 * then across the columns. Once the widest column is passed, it rebuilds the schedule. A slot of 1
 * adds the row's incident reward to the gold bonus, and the position and schedule stay in the
 * instance between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using PelviRio;
using JsonFx.Json;

public class GameQuestManager
{
    private static GameQuestManager sSelf = null;
    private static string SchemaQuest =  "quest";
    private static string SchemaQuestInc = "questincident";

    public Dictionary<int, GameDataManager.IDataWrapper> QuestDic;
    public Dictionary<int, GameDataManager.IDataWrapper> QuestIncidentDic;

    public static GameQuestManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameQuestManager();
                sSelf.Init();
            }
    
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDEquestData, GameDataQuest>(SchemaQuest);
        QuestDic = GameDataManager.Instance.GetDataMap(SchemaQuest);

        GameDataManager.Instance.AddDataMap<GDEquestincidentData, GameDataQuestIncident>(SchemaQuestInc);
        QuestIncidentDic = GameDataManager.Instance.GetDataMap(SchemaQuestInc);

        InitRewardsDict();
    }

    public GameDataQuest GetQuestData(int id)
    {
        return QuestDic[id] as GameDataQuest;
    }

    public GameDataQuestIncident GetQuestIncidentData(int id)
    {
        return QuestIncidentDic[id] as GameDataQuestIncident;
    }

    private Dictionary<int, List<int>> rewardsDict = new Dictionary<int, List<int>>();
    /// <summary>
    /// x is the column inside each row's list and y is the row.
    /// </summary>
    private Vec2<int> nowRewardPos = new Vec2<int>(0,0);
    public Dictionary<int, int> GetQuestRewards(int bonus)
    {
        Dictionary<int, int> dictRet = new Dictionary<int, int>();
        int bonusScale = 0;
        // A row shorter than the current column wraps by modulo, so a row of 3 slots at column 4
        // reads slot 1.
        var rewList = rewardsDict[nowRewardPos.y];
        if (rewList.Count > nowRewardPos.x)
        {
            bonusScale = rewList[nowRewardPos.x];
        }
        else
        {
            bonusScale = rewList[nowRewardPos.x % rewList.Count];
        }
        
        dictRet.Add(0, bonus);

        if(bonusScale == 1)
        {
            // Row y uses incident id y + 1.
            int itemIdx = nowRewardPos.y + 1;

            var itemData = GetQuestIncidentData(itemIdx);

            int type = itemData.Type;
            switch (type)
            {
                // The item count is Count scaled by a random factor within plus or minus
                // CountFloat, then truncated, so Count 10 with CountFloat 0.2 gives 8 to 12.
                case 1: dictRet.Add(itemData.ItemId, (int)(itemData.Count * Random.Range(1.0f - itemData.CountFloat, 1.0f + itemData.CountFloat)));
                    break;
                // The gold entry becomes bonus * GoldMult; for bonus 10 and GoldMult 2 it
                // becomes 20.
                case 2: dictRet[0] = bonus * itemData.GoldMult;
                    break;
            }
        }

        nowRewardPos.y ++;
        // After the last row the next column begins, and passing maxColumn reshuffles the whole
        // schedule.
        if (nowRewardPos.y >= rewardsDict.Keys.Count)
        {
            nowRewardPos.y = 0;
            nowRewardPos.x++;
            if (nowRewardPos.x >= maxColumn)
            {
                nowRewardPos.x = 0;
                InitRewardsDict();
            }
        }

        return dictRet;
    }

    int maxColumn = 0;
    private void InitRewardsDict()
    {
        rewardsDict.Clear();
        int i = 0;
        foreach(int idx in QuestIncidentDic.Keys)
        {
            var model = GetQuestIncidentData(idx);
            var list = new List<int>(model.ListNum);
            for(int j = 0; j < model.ListNum;j++)
            {
                list.Add(0);
            }
            
            for(int j = 0; j < model.SelectNum; j++)
            {
                // Picks can land on the same slot, so a row holds at most SelectNum ones and
                // possibly fewer.
                list[UnityEngine.Random.Range(0,list.Count)] = 1;
            }
            
            rewardsDict.Add(i, list);
            // maxColumn keeps the longest row length seen and is not reset when the schedule is
            // rebuilt.
            if(maxColumn < list.Count)
            {
                maxColumn = list.Count;
            }

            i++;
        }
    }
}
