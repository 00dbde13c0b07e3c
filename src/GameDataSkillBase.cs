/*
 * Read-only view over one base skill row, exposing its id, name and description from
 * GDESkillBaseData.
 */
using UnityEngine;

public class GameDataSkillBase : GDEDataWrapper<GameDataEditor.GDESkillBaseData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public string Name
    {
        get
        {
            return mGDEData.name;
        }
    }

    public string Desc
    {
        get
        {
            return mGDEData.desc;
        }
    }

    #endregion
}
