/*
 * Read-only view over one item row; every property returns one field of GDEItemData unchanged,
 * including numeric codes such as Type, Rarity and Hidden that callers interpret.
 */
using UnityEngine;

public class GameDataItem : GDEDataWrapper<GameDataEditor.GDEItemData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int Hidden
    {
        get
        {
            // Hidden stays a raw int; it is not turned into a bool.
            return mGDEData.hidden;
        }
    }

    public string Icon
    {
        get
        {
            return mGDEData.icon;
        }
    }
	
    public int Type
    {
        get
        {
            return mGDEData.type;
        }
    }

    public int Value
    {
        get
        {
            return mGDEData.value;
        }
    }
		
    public string Desc
    {
        get
        {
            // Desc reads the desc1 field.
            return mGDEData.desc1;
        }
    }
		
    public int Rarity
    {
        get
        {
            return mGDEData.rarity;
        }
    }
		
    public int SellValue
    {
        get
        {
            return mGDEData.sell_value;
        }
    }
		
    public int BuyValue
    {
        get
        {
            return mGDEData.buy_value;
        }
    }

    #endregion
}
