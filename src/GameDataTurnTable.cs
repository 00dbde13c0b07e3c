/*
 * Read-only view over one turntable row: one reward id and amount plus three per-table ints.
 */
using UnityEngine;

public class GameDataTurnTable : GDEDataWrapper<GameDataEditor.GDETurntableData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int Reward
    {
        get
        {
            // Reward and Number read reward_content_id and reward_num, which are single ints here
            // rather than lists.
            return mGDEData.reward_content_id;
        }
    }
		
    public int Number
    {
        get
        {
            return mGDEData.reward_num;
        }
    }
		
    public int NormalTable
    {
        get
        {
            return mGDEData.normal_table;
        }
    }
		
    public int SpecialTable
    {
        get
        {
            // SpecialTable reads time3_table; NormalTable and VideoTable read normal_table and
            // video_table.
            return mGDEData.time3_table;
        }
    }

		
    public int VideoTable
    {
        get
        {
            return mGDEData.video_table;
        }
    }

    #endregion
}
