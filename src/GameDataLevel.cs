/*
 * Read-only view over one main level row: its world, three star values, per-star reward id and
 * count lists, repeat rewards and a few tuning values. Each property returns one field of
 * GDEMainLevelData as stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataLevel : GDEDataWrapper<GameDataEditor.GDEMainLevelData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int WorldId
    {
        get
        {
            return mGDEData.world_id;
        }
    }

    public int star1
    {
        get
        {
            // star1 to star3 are three independent ints from the row, each matched by name to a
            // star*_reward and star*_count list.
            return mGDEData.star1;
        }
    }

    public int star2
    {
        get
        {
            return mGDEData.star2;
        }
    }
		
    public int star3
    {
        get
        {
            return mGDEData.star3;
        }
    }
		
    public List<int> star1_reward
    {
        get
        {
            return mGDEData.star1_reward;
        }
    }
		
    public List<int> star1_count
    {
        get
        {
            return mGDEData.star1_count;
        }
    }
		
    public List<int> star2_reward
    {
        get
        {
            return mGDEData.star2_reward;
        }
    }
		
    public List<int> star2_count
    {
        get
        {
            return mGDEData.star2_count;
        }
    }
		
    public List<int> star3_reward
    {
        get
        {
            return mGDEData.star3_reward;
        }
    }
		
    public List<int> star3_count
    {
        get
        {
            return mGDEData.star3_count;
        }
    }

    public float MpGain
    {
        get
        {
            // MpGain reads the coefficient field, MagicLimit reads magic and HardLevel reads
            // hardLv, so search the row data by those names.
            return mGDEData.coefficient;
        }
    }

    public int MagicLimit
    {
        get
        {
            return mGDEData.magic;
        }
    }

    public int HardLevel
    {
        get
        {
            return mGDEData.hardLv;
        }
    }

    public List<int> repeat_count
    {
        get
        {
            // repeat_count and repeat_reward follow the same reward and count list pattern as the
            // star lists.
            return mGDEData.repeat_count;
        }
    }

    public List<int> repeat_reward
    {
        get
        {
            return mGDEData.repeat_reward;
        }
    }


    #endregion
}
