/*
 * Read-only view over one shop entry row: a type and name, the bundled item ids and counts, an
 * add-on count, a cost item and amount, discount, limit and four image names. Every property
 * returns one GDEShopData field as stored; none derives a value.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataShop : GDEDataWrapper<GameDataEditor.GDEShopData>
{
    #region Functions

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

    public string Name
    {
        get
        {
            return mGDEData.name;
        }
    }

    public List<int> Item_Id
    {
        get
        {
            // Item_Id and Item_count are separate lists read from item_id and item_count.
            return mGDEData.item_id;
        }
    }

    public List<int> Item_count
    {
        get
        {
            return mGDEData.item_count;
        }
    }

    public int AddOnCount
    {
        get
        {
            return mGDEData.add_on_count;
        }
    }

    public int CostId
    {
        get
        {
            // CostId and CostCount come from cost_id and cost_count; Discount and Limite are raw
            // ints with no arithmetic applied here.
            return mGDEData.cost_id;
        }
    }

    public int CostCount
    {
        get
        {
            return mGDEData.cost_count;
        }
    }

    public int Discount
    {
        get
        {
            return mGDEData.discount;
        }
    }

    public int Limite
    {
        get
        {
            return mGDEData.limite;
        }
    }

    public string Icon
    {
        get
        {
            return mGDEData.Icon;
        }
    }

    public string BgPic
    {
        get
        {
            return mGDEData.bg_pic;
        }
    }

    public string LeftTipPic
    {
        get
        {
            return mGDEData.left_tip_pic;
        }
    }

    public string RightTipPic
    {
        get
        {
            return mGDEData.right_tip_pic;
        }
    }

    #endregion
}
