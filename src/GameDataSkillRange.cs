/*
 * Read-only view over one skill range row with an int type code and a range value; it also
 * declares RangeType, running from Area = 0 to Neighbour = 4 with Count = 5.
 */
using UnityEngine;

public class GameDataSkillRange : GDEDataWrapper<GameDataEditor.GDESkillRangeData>
{
    #region Enum and Const

    public enum RangeType
    {
        None = -1,
        Area = 0,
        Hor,
        Ver,
        Cross,
        Neighbour,
        Count,
    }

    #endregion

    #region Properties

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

    public int Range
    {
        get
        {
            // Reads only the first entry of the range list, which must not be empty or the indexer
            // throws.
            return mGDEData.range[0];
        }
    }

    #endregion
}
