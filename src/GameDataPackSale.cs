/*
 * Read-only view over one gift pack row: payment bounds, timing limits, label, prices and item
 * counts from GDEGiftpackData. Several properties rename their fields, so check the mapping before
 * searching the data by property name.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataPackSale : GDEDataWrapper<GameDataEditor.GDEGiftpackData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int MinPay
    {
        get
        {
            return mGDEData.MinPay;
        }
    }

    public int MaxPay
    {
        get
        {
            return mGDEData.MaxPay;
        }
    }

    public int MinAveragePay
    {
        get
        {
            return mGDEData.MinAveragePay;
        }
    }

    public int MaxAveragePay
    {
        get
        {
            return mGDEData.MaxAveragePay;
        }
    }

    public int MinPayTime
    {
        get
        {
            // MinPayTime and MaxPayTime read MinLastPaidTime and MaxLastPaidTime.
            return mGDEData.MinLastPaidTime;
        }
    }

    public int MaxPayTime
    {
        get
        {
            return mGDEData.MaxLastPaidTime;
        }
    }

    public int LableIndex
    {
        get
        {
            // LableIndex reads OFFtitle, and Duration below reads LimitTime.
            return mGDEData.OFFtitle;
        }
    }

    public int Duration
    {
        get
        {
            return mGDEData.LimitTime;
        }
    }

    public int Price
    {
        get
        {
            return mGDEData.Price;
        }
    }

    public int OriginalPrice
    {
        get
        {
            return mGDEData.OriginalPrice;
        }
    }

    public List<int> Counts
    {
        get
        {
            // Counts reads the Num list; PlayId is returned as the raw string.
            return mGDEData.Num;
        }
    }

    public string PlayId
    {
        get
        {
            return mGDEData.PlayId;
        }
    }

    #endregion
}
