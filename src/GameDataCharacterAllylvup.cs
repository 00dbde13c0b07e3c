/*
 * Read-only view over one ally level-up row: each property returns a single field of the wrapped
 * GDECharacterAllylvupData with no caching or conversion, so values change only when the wrapper
 * is given new data.
 */
using UnityEngine;

public class GameDataCharacterAllylvup : GDEDataWrapper<GameDataEditor.GDECharacterAllylvupData>
{
    #region Properties

    public override int Id
    {
        get
        {
            return mGDEData.ID;
        }
    }

    public int PetId
    {
        get
        {
            return mGDEData.pet_id;
        }
    }

    public int PetLv
    {
        get
        {
            return mGDEData.pet_lv;
        }
    }

    public int Exp
    {
        get
        {
            return mGDEData.exp;
        }
    }

    public float MpBase
    {
        get
        {
            return mGDEData.mp_base;
        }
    }

    public float MpGain
    {
        get
        {
            return mGDEData.mp_gain;
        }
    }

    public int AdvanceItemId
    {
        get
        {
            return mGDEData.advance_item;
        }
    }

    /// <summary>
    /// AdvanceItemConut returns the advance_coins field, not a field named after the advance item.
    /// </summary>
    public int AdvanceItemConut
    {
        get
        {
            return mGDEData.advance_coins;
        }
    }

    #endregion
}
