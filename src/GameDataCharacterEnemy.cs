/*
 * Read-only view over one enemy character row; each property passes one field of
 * GDECharacterEnemyData straight through.
 */
using UnityEngine;

public class GameDataCharacterEnemy : GDEDataWrapper<GameDataEditor.GDECharacterEnemyData>
{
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

    public string Info
    {
        get
        {
            return mGDEData.info;
        }
    }

    public string Icon
    {
        get
        {
            return mGDEData.icon;
        }
    }

    /// <summary>
    /// SkillId is the raw skill id from the row; no skill lookup happens here.
    /// </summary>
    public int SkillId
    {
        get
        {
            return mGDEData.skill_id;
        }
    }

    /// <summary>
    /// StartCd reads start_cd while Cd reads cd; they are two independent values in the row.
    /// </summary>
    public int StartCd
    {
        get
        {
            return mGDEData.start_cd;
        }
    }

    public int Cd
    {
        get
        {
            return mGDEData.cd;
        }
    }
}
