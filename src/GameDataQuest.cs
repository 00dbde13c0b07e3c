/*
 * Wraps one quest row and, on SetData, gathers its five type lists into a dictionary keyed 1 to 5,
 * so type1 is typeDict[1] and type5 is typeDict[5].
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataQuest : GDEDataWrapper<GameDataEditor.GDEquestData>
{
    #region Functions

    Dictionary<int, List<int>> mTypeDict = new Dictionary<int, List<int>>(5);
    public Dictionary<int, List<int>> typeDict
    {
        get
        {
            return mTypeDict;
        }
    }

    public override void SetData(GameDataEditor.GDEquestData data)
    {
        base.SetData(data);
        // Dictionary.Add throws on an existing key, so SetData may run only once per instance.
        mTypeDict.Add(1, data.type1);
        mTypeDict.Add(2, data.type2);
        mTypeDict.Add(3, data.type3);
        mTypeDict.Add(4, data.type4);
        mTypeDict.Add(5, data.type5);
    }

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int min_time
    {
        get
        {
            return mGDEData.min_time;
        }
    }

    #endregion
}
