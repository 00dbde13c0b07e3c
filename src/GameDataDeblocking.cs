/*
 * Read-only view over one unlock row keyed by world.
 */
using UnityEngine;

public class GameDataDeblocking : GDEDataWrapper<GameDataEditor.GDEdeblockingData>
{
    #region Properties

    public override int Id
    {
        get
        {
            // Id is the row's world_id, so looking a row up by Id means looking it up by world.
            return mGDEData.world_id;
        }
    }

    public int UnlockLevelStars
    {
        get
        {
            return mGDEData.unlock_level_stars;
        }
    }

    public string LevelDesc
    {
        get
        {
            return mGDEData.des;
        }
    }


    #endregion
}
