/*
 * Wraps one loaded skill record and exposes its fields, and StartAct builds a new act from the
 * record's start act on every call. SkillCaster is the interface acts use to fetch target blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
////PuzzleSkill 은 skill data instance라고 생각해주세요
//대부분 즉발형
public class PuzzleSkill  
{
	protected GameDataSkill mSkillData;
	public PuzzleSkill(int id)
	{
		mSkillData = GameSkillManager.Instance.LoadSkill(id);
	}

	public virtual PuzzleSkillAct StartAct()
	{
		return PuzzleSkillAct.CreateAct(mSkillData.StartAct);
	}

	public int RemainTurn()
	{
		return mSkillData.Remaining;
	}

	public int StartTurn()
	{
		return mSkillData.Starting;
	}

	public int MpCost()
	{
		return mSkillData.MpCost;
	}

	public int SkillId()
	{
		return mSkillData.Id;
	}

	public int SkillType()
	{
		return (int)mSkillData.Type;
	}
	public interface SkillCaster
	{
	    List<PuzzleBlockInstance> GetTargets(GameDataSkillTarget target);
		
	}
}
