/*
 * Wraps one food recipe row and, when data is set, builds two CountedItem pairs: the source
 * ingredient with its count and the produced item with its count. Source and Target are null until
 * SetData has run.
 */
using UnityEngine;

public class GameDataFoodRecipe : GDEDataWrapper<GameDataEditor.GDEFoodRecipeData>
{
    CountedItem mSource;
    CountedItem mTarget;

    #region Public Methods

    public override void SetData(GameDataEditor.GDEFoodRecipeData data)
    {
        base.SetData(data);

        mSource = new CountedItem(data.source1, data.s_count1);
        // The target's id is the recipe's own id, so row id 12 with t_count 2 gives Target (12,
        // 2).
        mTarget = new CountedItem(data.id, data.t_count);
    }

    public class CountedItem
    {
        public int Id;
        public int Count;

        public CountedItem(int id, int c)
        {
            Id = id;
            Count = c;
        }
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

    public string Name
    {
        get
        {
            return mGDEData.name;
        }
    }

    public CountedItem Source
    {
        get
        {
            return mSource;
        }
    }

    public CountedItem Target
    {
        get
        {
            return mTarget;
        }
    }

    public int CostTime
    {
        get
        {
            return mGDEData.cost_time;
        }
    }

    /// <summary>
    /// The Unlock_ properties read price, pay_item and main_level, whose names differ from the
    /// property names.
    /// </summary>
    public int Unlock_Cost
    {
        get
        {
            return mGDEData.price;
        }
    }


    public int Unlock_Item
    {
        get
        {
            return mGDEData.pay_item;
        }
    }

    public int Unlock_Level
    {
        get
        {
            return mGDEData.main_level;
        }
    }


    #endregion
}
