/*
 * Wraps one gold pack row and, on SetData, copies its id, gold amount and price into a
 * GoldInformation object returned by goldInformation, which is null before the first SetData.
 */
using UnityEngine;

public class GameDataGold : GDEDataWrapper<GameDataEditor.GDEGoldData> {

    GoldInformation mGoldInformation;

    #region Properties

    public override void SetData(GameDataEditor.GDEGoldData data)
    {
        base.SetData(data);

        // Each call builds a fresh GoldInformation, so objects callers already hold keep the old
        // values.
        mGoldInformation = new GoldInformation(data);
    }

    public GoldInformation goldInformation
    {
        get
        {
            return mGoldInformation;
        }
    }

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public class GoldInformation
    {
        public int Id;
        public int Gold;
        public int Price;

        public GoldInformation(GameDataEditor.GDEGoldData data)
        {
            Id = data.id;
            Price = data.price;
            Gold = data.gold;
        }
    }

    #endregion
}
