/*
 * Read-only view over one comic row, exposing its level, location, path and skip flag from
 * GDEComicData.
 */
using UnityEngine;

public class GameDataComic : GDEDataWrapper<GameDataEditor.GDEComicData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int Level
    {
        get
        {
            return mGDEData.level;
        }
    }

    public string Location
    {
        get
        {
            return mGDEData.location;
        }
    }

    public string Path
    {
        get
        {
            return mGDEData.path;
        }
    }

    public bool CanSkip
    {
        get
        {
            // can_skip is an int: any value above zero, e.g. 1, gives true, while zero or a
            // negative value gives false.
            return mGDEData.can_skip > 0;
        }
    }

    #endregion
}
