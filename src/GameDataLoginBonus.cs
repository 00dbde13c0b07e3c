/*
 * Read-only view over one login bonus row: a raw type code plus the reward ids and reward amounts,
 * read from reward_content_id and reward_num.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataLoginBonus : GDEDataWrapper<GameDataEditor.GDEBonusData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int Type
    {
        get
        {
            return mGDEData.type;
        }
    }

    public List<int> RewardIds
    {
        get
        {
            return mGDEData.reward_content_id;
        }
    }

    public List<int> RewardCounts
    {
        get
        {
            return mGDEData.reward_num;
        }
    }
		
    #endregion
}
