/*
 * Wraps one map reward row, snapshots it into a MapReward on SetData, and can tell whether the
 * reward's first item is a pet skin by looking it up in GameItemManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataMapReward : GDEDataWrapper<GameDataEditor.GDEMapRewardData>
{
    MapReward mMapReward;

    #region Functions

    public override void SetData(GameDataEditor.GDEMapRewardData data)
    {
        base.SetData(data);

        mMapReward = new MapReward(data);
    }

    public MapReward mapReward
    {
        get
        {
            return mMapReward;
        }
    }

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public bool HavePetSkin()
    {
        // Only Content[0] is checked: an empty list gives false, and a list whose first item has
        // the PetSkin type gives true whatever follows. SetData must have run first, since
        // mapReward is null before that.
        if (mapReward.Content.Count > 0)
        {
            if (GameItemManager.Instance.GetItem(mapReward.Content[0]).Type == (int)EAssetItemType.PetSkin)
            {
                return true;
            }
        }

        return false;
    }

    public class MapReward
    {
        public int Id;
        public string Desc;
        public List<int> Content;
        public List<int> Count;

        public MapReward(GameDataEditor.GDEMapRewardData data)
        {
            Id = data.id;
            Desc = data.desc;
            Content = data.content;
            Count = data.count;
        }

    }

    #endregion
}
