/*
 * Serializable quest holding ingredient ids, their required counts, a bonus and a start tick.
 * CreateRand builds one from the player's cleared level. It picks how many ingredients to use and
 * draws a minimum count from weighted quest data. It then chooses unlocked food items at random
 * and sizes every requirement from a formula over their recipe times.
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;
using System;

/// <summary>
/// 任务类
/// </summary>
public class Quest : ISerializable
{
    /// <summary>
    ///食材源
    /// </summary>
    public List<int> Source = new List<int>();//食材源
    /// <summary>
    ///食材基础数量
    /// </summary>
    public List<int> SourceCount = new List<int>(); //食材基础数量
    /// <summary>
    ///任务额外奖励
    /// </summary>
    public int Bonus; //任务额外奖励
    /// <summary>
    ///计时起始
    /// </summary>
    public long canShowTicks; //计时起始

    /// <summary>
    /// Both branches pass the same four keys, so only the archive's direction decides whether they
    /// are written or read.
    /// </summary>
    public void Serialize(IArchive ar)
    {
        if (ar.IsSending())
        {
            ar.DoSomething("Source", Source);
            ar.DoSomething("SourceCount", SourceCount);
            ar.DoSomething("Bonus", ref Bonus);
            ar.DoSomething("canShowTicks", ref canShowTicks);
        }
        else if (ar.IsReceiving())
        {
            ar.DoSomething("Source", Source); 
            ar.DoSomething("SourceCount", SourceCount); 
            ar.DoSomething("Bonus", ref Bonus); 
            ar.DoSomething("canShowTicks", ref canShowTicks);
        }
    }

    

    /// <summary>
    /// Quest的构造
    /// </summary>
    /// <param name="ids">食材列表</param>
    /// <param name="counts">食材数量列表</param>
    /// <param name="bonus">报酬</param>
    public Quest(List<int> ids, List<int> counts, int bonus , long canShowTicks = 0)
    {
        // Copies the caller's lists, so later changes to ids or counts do not reach this quest.
        Source.AddRange(ids.ToArray());
        SourceCount.AddRange(counts.ToArray());

        Bonus = bonus;
        // A value of 0 stands for the current moment, so the current local DateTime ticks are
        // stored instead.
        this.canShowTicks = canShowTicks == 0?DateTime.Now.Ticks:canShowTicks;
    }

    public Quest()
    {

    }

    
    
    /// <summary>
    /// 创建随机Quest
    /// 任务食材基础数量根据食材基础制造时间、过关数以及任务的等级来决定
    /// </summary> 
    public static Quest CreateRand()
    {
        DateTime now = System.DateTime.Now; 
        // Seeds Unity's generator with the current millisecond (0 to 999), so the draws below
        // depend on when this runs.
        UnityEngine.Random.seed = now.Millisecond;

        // This value also selects which weight list of typeDict is used below.
        int count = UnityEngine.Random.Range(1, 5);  //nTypeKind 1,2,3,4

        int clearLvl = UserStatusManager.Instance.GetClearedLevel();  //获取当前的关卡进度

        // Clamps to the last quest-data index; for example, 20 cleared levels with 12 entries uses
        // index 11. Recipe unlock levels are later compared against this clamped value.
        if (clearLvl >= GameQuestManager.Instance.QuestDic.Count)
        {
            clearLvl = GameQuestManager.Instance.QuestDic.Count - 1;
        }

        GameDataQuest data = GameQuestManager.Instance.GetQuestData(clearLvl);

        List<int> list = data.typeDict[count];

        // Draws 1 to 99, then subtracts weights until the value reaches zero. With weights [50,
        // 30, 20] and a draw of 70, the value goes to 20 then -10, so reqMinCount = 2. If the
        // weights sum to less than the draw, reqMinCount stays 0.
        int randValue = UnityEngine.Random.Range(1,100);
        int reqMinCount = 0;
        int i;
        for (i = 0; i < list.Count; ++ i)
        {
            randValue -= list[i];
            if (randValue <= 0)
            {
                reqMinCount = i + 1;
                break;
            }
        }

        List<int> ids = new List<int>(count);
        // times[0] holds the quest data's min_time, and times[k + 1] holds the recipe time of the
        // k-th chosen ingredient.
        float[] times = new float[count + 1];
        times[0] = data.min_time;
        for (int k = 0; k < count; ++ k)
        {
            List<int> itemList = new List<int>((GameItemManager.Instance.ItemDic.Keys));

            int randv = UnityEngine.Random.Range(0, itemList.Count);
            
            int itemId = itemList[randv];

            //只有食物需要判断是否有该配方
            if (GameItemManager.Instance.IsFood(itemId))
            {
                int recipeId = GameItemManager.Instance.TryToGetFoodRecipe(itemId);
                if (recipeId > 0 && clearLvl >= GameFoodManager.Instance.GetRecipe(recipeId).Unlock_Level)
                {
                    ids.Add(itemId);
                    times[k + 1] = GameFoodManager.Instance.GetRecipe(recipeId).CostTime;
                }
                else
                {
                    // Rewinds k so this slot is drawn again. Drawing repeats until a food with an
                    // unlocked recipe comes up, and the same food may be chosen twice.
                    k--;
                }
            }
            else
            {
                k--;
            }
        }

        // The formula result is truncated to int, then raised to at least reqMinCount.
        int costestimate = (int) GameFormulaManager.GetResult(GameFormulaManager.FormulaName.RandomTaskRequirCount, times);

        costestimate = costestimate <= reqMinCount ? reqMinCount : costestimate ;

        int bonus = 0;
        List<int> counts = new List<int>();
        // Every ingredient gets the same count, and the bonus is their sum. For example, 3
        // ingredients at 4 each give a bonus of 12.
        for (int j = 0; j < ids.Count; ++ j)
        {
            counts.Add(costestimate);
            bonus += costestimate;
        }
        // Passing 0 makes the constructor stamp the current ticks.
        return new Quest(ids, counts, bonus,0);
    }


}
