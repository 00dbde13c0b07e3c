/*
 * Read-only view over one treasure chest row, exposing its two type levels, their odds, the reward
 * item ids and amounts, and display text, all passed through from GDETreasuresData.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataLottory : GDEDataWrapper<GameDataEditor.GDETreasuresData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    // 宝箱类型一， public，all
    public string LottoryType
    {
        get
        {
            return mGDEData.lottery_type;
        }
    }

    // 宝箱类型二， 具体的select的集合信息
    public int RewardType
    {
        get
        {
            return mGDEData.reward_type;
        }
    }

    // 宝箱类型二出现的几率
    public int RewardTypeProb
    {
        get
        {
            // This reads reward_type_point, and RewardProb below reads reward_point; neither value
            // is scaled or summed here.
            return mGDEData.reward_type_point;
        }
    }

    // 宝箱名称， 解析用--S
    public string RewardName
    {
        get
        {
            return mGDEData.reward_name;
        }
    }

    // 物品表ID--S
    public List<int> RewardContent
    {
        get
        {
            // RewardContent and RewardNumber come from reward_content_id and reward_num.
            return mGDEData.reward_content_id;
        }
    }

    // 物品数量--S
    public List<int> RewardNumber
    {
        get
        {
            return mGDEData.reward_num;
        }
    }

    // 出现的概率--S
    public int RewardProb
    {
        get
        {
            return mGDEData.reward_point;
        }
    }

    // 道具描述--S
    public string RewardDesc
    {
        get
        {
            return mGDEData.desc;
        }
    }
		
    #endregion
}
