/*
 * Wraps one diamond purchase row and, on SetData, snapshots it into a DiamondInformation object
 * that callers read through diamondInformation.
 */
using UnityEngine;
using System;

public class GameDataDiamond : GDEDataWrapper<GameDataEditor.GDEDiamondData>
{
    #region Properties

    public override void SetData(GameDataEditor.GDEDiamondData data)
    {
        base.SetData(data);

        // diamondInformation is null until SetData runs; each call replaces it with a new object
        // built from the given row.
        mDiamondInformation = new DiamondInformation(data);
    }

    public DiamondInformation diamondInformation
    {
        get
        {
            return mDiamondInformation;
        }
    }

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public class DiamondInformation
    {
        public int Id;
        public string Name;
        public float Price;
        public int Diamond;
        public int Unlimited = 0;
        public string PurchaseId;
        public float HWPrice;

        public DiamondInformation(GameDataEditor.GDEDiamondData data)
        {
            Id = data.id;
            Name = data.name;
            Price = data.price;
            Diamond = data.diamond;
            Unlimited = data.unlimited;
			// Replaces every occurrence of one fixed store-id segment with another; ids without it
			// pass through unchanged, and a null purchase_id throws.
			PurchaseId = data.purchase_id.Replace("com.fenberio.valtefen.", "com.keplerlite.");
            HWPrice = data.HW_Price;
        }
    }

    DiamondInformation mDiamondInformation;

    #endregion
}
