/*
 * Read-only view over one quest incident row: a meaning text, a type code, an item with int and
 * float counts, a gold value and two further ints.
 */
using UnityEngine;

public class GameDataQuestIncident : GDEDataWrapper<GameDataEditor.GDEquestincidentData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public string Mean
    {
        get
        {
            return mGDEData.mean;
        }
    }

    public int Type
    {
        get
        {
            return mGDEData.type;
        }
    }

    public int ItemId
    {
        get
        {
            return mGDEData.item;
        }
    }

    public int Count
    {
        get
        {
            return mGDEData.count;
        }
    }

    public float CountFloat
    {
        get
        {
            return mGDEData.count_float;
        }
    }

    public int GoldMult
    {
        get
        {
            // GoldMult reads gold_add, ListNum reads list and SelectNum reads succeed, so the
            // property names don't match the row's field names.
            return mGDEData.gold_add;
        }
    }

    public int ListNum
    {
        get
        {
            return mGDEData.list;
        }
    }

    public int SelectNum
    {
        get
        {
            return mGDEData.succeed;
        }
    }

    #endregion
}
