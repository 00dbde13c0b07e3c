/*
 * Read-only view over one event row: its id, flower value, and the reward and count lists,
 * returned straight from GDEEventData.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataEvent : GDEDataWrapper<GameDataEditor.GDEEventData>
{
	#region Functions

	public override int Id
	{
		get
		{
			return mGDEData.id;
		}
	}

    public List<int> Reward
    {
        get
        {
            return mGDEData.reward;
        }
    }

    public List<int> Count
    {
        get
        {
            return mGDEData.count;
        }
    }

    public int Flower
    {
        get
        {
            return mGDEData.flower;
        }
    }

    #endregion
}
