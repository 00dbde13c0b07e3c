/*
 * Read-only view over one team reward row: a single reward id, its count and a member value, each
 * an int from GDETeamRewardData.
 */
using UnityEngine;

public class GameDataTeam : GDEDataWrapper<GameDataEditor.GDETeamRewardData>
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
            return mGDEData.reward;
        }
    }
		
    public int Count
    {
        get
        {
            return mGDEData.count;
        }
    }
		
    public int Member
    {
        get
        {
            return mGDEData.member;
        }
    }

    #endregion
}
