/*
 * Read-only view over one star reward row keyed by reward_id rather than id, with a star count and
 * the reward id and count lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataStarReward : GDEDataWrapper<GameDataEditor.GDEStarRewardData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.reward_id;
        }
    }

    public int StarNum
    {
        get
        {
            return mGDEData.star_num;
        }
    }
		
    public List<int> RewardsId
    {
        get
        {
            // RewardsId and RewardsCount read rewards_id and rewards_count.
            return mGDEData.rewards_id;
        }
    }
		
    public List<int> RewardsCount
    {
        get
        {
            return mGDEData.rewards_count;
        }
    }

    #endregion
}
