/*
 * Read-only view of an ally character row, where each property returns a field of the row last
 * passed to SetData. GameSkillManager reads PieceId, CouponId and Info from it to decide whether
 * an ally is owned, to count its coupons and to name its prefab.
 */
using System.Collections.Generic;
using GameDataEditor;

public class GameDataCharacterAlly : GDEDataWrapper<GDECharacterAllyData>
{
    public override int Id
    {
        get { return mGDEData.id; }
    }

    public string Name
    {
        get { return mGDEData.name; }
    }

    public string Info
    {
        get { return mGDEData.info; }
    }

	public string Icon
	{
		get { return mGDEData.icon; }
	}

    public List<int> SkillId
    {
        get { return mGDEData.skill_id; }
    }

    public int MpBase
    {
        get { return mGDEData.mp_base; }
    }

    public int MpGainBonus
    {
        get { return mGDEData.mp_gain_bonus; }
    }

    public int UnlockLevel
    {
        get { return mGDEData.unlock_level; }
    }

    public int Promote
    {
        get { return mGDEData.promote; }
    }

    public List<int> PieceId
    {
        get { return mGDEData.piece_id; }
    }

	public int CouponId
	{
		get { return mGDEData.coupon_id; }
	}

    public int Cost
    {
        get { return mGDEData.cost; }
    }

	public int DiamondCost
	{
		get { return mGDEData.diamond_cost; }
	}

    public string Warning
    {
        get { return mGDEData.warning; }
    }

    public int TutorialChapter
    {
        get { return mGDEData.tutorial_chapter; }
    }

    public List<int> CollectLevels
    {
        get { return mGDEData.collect_levels; }
    }

    /// <summary>
    /// Backed by the promote_Scale column, so the property name does not match the field it reads.
    /// </summary>
    public List<float> MPCostRate
    {
        get { return mGDEData.promote_Scale; }
    }

    /// <summary>
    /// Backed by the Energy_Get_Cube column.
    /// </summary>
    public int EnergyFrom
    {
        get { return mGDEData.Energy_Get_Cube; }
    }

    public int LinkSource
    {
        get { return mGDEData.link_source; }
    }
}
