/*
 * Board combatants that own skills: the abstract base keeps the scene, a turn count and a skill
 * list, offers virtual hooks for AI, turns and pops, and serves as the caster that acts query for
 * targets. The ally charges MP only through OnNodeListPop, whose event callback adds the gain
 * after the energy animation. CanCastSkill compares MP with MPCost, CastSkill starts the first
 * skill's act, and SkillCastDone zeroes MP and raises the cast count that sets later costs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PelviRio;
using MovementEffects;
//공격몹, 아군 모두 
public abstract class PuzzleMonster: PuzzleSkill.SkillCaster
{
    protected PuzzleSceneInstance	mScene;
	protected int 					mTurnCounter;
	protected PuzzleSkillAct		mAct;
	/// <summary>
	/// Allies put their single skill at index 0, which is the only entry their methods read.
	/// </summary>
	protected List<PuzzleSkill>		mSkills = new List<PuzzleSkill>();

    protected PuzzleMonster(PuzzleSceneInstance scene)
    {
		mScene = scene;
    }
	public static PuzzleMonster CreateEnemy(PuzzleSceneInstance scene, int enemyId)
	{
		return null;
	}

	public static PuzzleMonster CreateAlly(PuzzleSceneInstance scene, int allyId)
	{
		return new PuzzleMonsterAlly(scene, allyId);
	}

	//for skill, 실제 한곳에서 사용하지는 않지만.. 	
	public List<PuzzleBlockInstance> GetTargets(GameDataSkillTarget target)
	{
		List<PuzzleBlockInstance> toRet = null;
		// Upper takes the expandable top-side blocks. Other types read Values[0]: -1 means any
		// colour, other values below 6 cast straight to NodeValue, and 6 or more leaves the result
		// null.
		switch ((GameDataSkillTarget.SkillTargetType)target.Type)
		{
			case GameDataSkillTarget.SkillTargetType.Upper:
				List<PuzzleBlockInstance> blocks = mScene.GetSideBlocks(PuzzleScene.PuzzleDir.Up) ;
                toRet = new List<PuzzleBlockInstance>();
				foreach (PuzzleBlockInstance b in blocks)
				{
				    if (!b.CanBeExpanded(null ))
                        continue;
					toRet.Add(b);
				}
				break;
			default:
				int val = target.Values[0];
				if (val == -1)
				{
					toRet = mScene.GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, false, target.DisableRows ,false, null, true);

				}
				else if (val < 6)
				{
					toRet = mScene.GetNormalBlocks((PuzzleNodeInstance.NodeValue)val, false, target.DisableRows, false, null, true);
				}
				break;
		}
		// A null return makes PuzzleSkillAct.Use skip its cast loop.
		if (toRet == null)
		{
			GameDebug.LogError("Not supported Target value from id: " + target.Id);
		}
		return toRet;
	}

	//for AI
	public virtual bool CanCastSkill()
	{
		return false;
	}

	public virtual void CastSkill()
	{
	}

	public virtual void CancelSkill()
	{
	}

	public virtual void SkillCastDone()
	{

	}

	public virtual void OnNewTurn()
	{
		mTurnCounter++;
	}

	public virtual int GetCD()
	{
		return 0;
	}
	public virtual float GetMp()
	{
		return 0f;
	}

	public virtual float GetSkillChargeRate()
	{
		return 0f;
	}
	public virtual int GetSkillChargeLeft()
	{
		return 0;
	}
	public virtual void Reset()
	{

	}
	public virtual void OnNodePop(PuzzleNodeInstance node)
	{

	}

	public virtual void OnNodeListPop(PuzzlePopGroup group)
	{
	}

	public virtual void ForceMaxMP()
	{
	}
}

public class PuzzleMonsterAlly : PuzzleMonster
{
	protected GameDataCharacterAlly mData;
	protected float mMp = 0;
	/// <summary>
	/// Counts completed casts and indexes MPCostRate, so the cost can change from one cast to the
	/// next.
	/// </summary>
	protected int mSkillCastTimes = 0;

	public PuzzleMonsterAlly(PuzzleSceneInstance scene, int dataId) : base(scene)
	{
		mData = GameSkillManager.Instance.LoadAlly(dataId);
		int toSkill = 0;
		// An Id of zero or less means the ally has no skill, and the MP methods below bail out on
		// the same check.
		if (mData.Id > 0)
			mSkills.Add(GameSkillManager.Instance.CreateSkill(mData.SkillId[toSkill]));
		Reset();
	}

	public override void Reset()
	{
		base.Reset();
		mMp = 0; 
	}

	public float MPCost()
	{
		// Past the end of MPCostRate the last rate repeats; e.g. rates [1, 1.5] with a base cost
		// of 10 give 10, 15, 15.
		float regionMpCost =	mSkillCastTimes >= mData.MPCostRate.Count ?
								mData.MPCostRate[mData.MPCostRate.Count - 1] :
								mData.MPCostRate[mSkillCastTimes];
		return regionMpCost * mSkills[0].MpCost() ; 
	}
	public override void OnNodePop(PuzzleNodeInstance node)
	{
		base.OnNodePop(node);
	}
	private int ColorToBits(PuzzleNodeInstance.NodeValue color)
	{
		switch (color)
		{
			case PuzzleNodeInstance.NodeValue.Red:
				return 1;
			case PuzzleNodeInstance.NodeValue.Yellow:
				return 2;
			case PuzzleNodeInstance.NodeValue.Green:
				return 4;
			case PuzzleNodeInstance.NodeValue.Blue:
				return 8;
			case PuzzleNodeInstance.NodeValue.Purple:
				return 16;
			case PuzzleNodeInstance.NodeValue.Orange:
				return 32;
			default:
				return 0;
		}
	}
	private int GetMpGain(PuzzlePopGroup group)
	{
		PuzzlePoppingMethod pp = group.GetPoppingMethod();
		// Only player-clicked pops charge MP; item pops and pops that merge into an item give
		// nothing.
		if (pp.PoppingType != PuzzlePoppingMethod.ElimitateType.PlayerClick)
			return 0;
		//only 1:1 popping... no skill no sp not!
		if (pp.Type == PuzzleNodeInstance.NodeType.Item)
			return 0;
		if (group.IsMergeToItem())
			return 0;
		// The colour bit is tested against EnergyFrom; e.g. mask 5 accepts Red (1) and Green (4),
		// and a matching 4-node pop gives 4.
		int nodeBits = ColorToBits(group.Trigger.Value);

		int characterMask = mData.EnergyFrom;
		if ((nodeBits & characterMask) != 0)
			return group.NodeCount();
		return 0;
	}
	public override void OnNodeListPop(PuzzlePopGroup group)
	{
		if (mData.Id <= 0)
			return;
		if (mMp >= MPCost())
			return;

		int gain = GetMpGain(group);
		if (gain > 0)
		{
			// MP is added in the callback, after the animation, and capped again because several
			// pops can pass the full-charge check before any callback runs.
			PelviRio.CitrusEventManager.instance.Raise(new GainEnergyEvent(group.Trigger.Value,
																				  group.TriggerBlock.SceneBlock.transform.position,
																				  delegate ()
			{
				mMp += gain;
				if (mMp > MPCost())
					mMp = MPCost();

			}));
		}
	}
	public class GainEnergyEvent : CitrusGameEvent
	{
		public PuzzleNodeInstance.NodeValue Value = PuzzleNodeInstance.NodeValue.None;
		public Vector3 StartWorldPoisition;
		public Callback AnimDoneCb;
		public GainEnergyEvent(PuzzleNodeInstance.NodeValue v, Vector3 startPos, Callback animCb = null)
		{
			Value = v;
			StartWorldPoisition = startPos;
			AnimDoneCb = animCb;
		}
	}
	public override bool CanCastSkill()
	{
		if (mData.Id <=0 )
			return false;
		// EasySkill allows casting at any MP.
		return mMp >= MPCost() || Singleton<FenberioGlobals>.Instance.EasySkill;
	}

	public override void CastSkill()
	{
		base.CastSkill();
		mSkills[0].StartAct().Use(this)	;	//start skill act
	}

	public override void CancelSkill()
	{
		base.CancelSkill();
		mSkills[0].StartAct().Cancel();
	}
	public override void SkillCastDone()
	{
		base.SkillCastDone();
		mMp = 0f;
		mSkillCastTimes++;
	}
	public override float GetMp()
	{
		return mMp;
	}
	public override float GetSkillChargeRate()
	{
		if (mData.Id <= 0)
			return 0;
		// Both sides round up first; e.g. MP 2.2 against cost 5 gives 3/5 = 0.6. A zero cost reads
		// as full.
		return MPCost() != 0f ? Mathf.Clamp01((float)Mathf.CeilToInt(GetMp()) / Mathf.CeilToInt(MPCost())) : 1f;
	}

	public override int GetSkillChargeLeft()
	{
		if (mData.Id <= 0)
			return 0;
		// E.g. cost 5 and MP 2.2 leave 5 - 3 = 2.
		return Mathf.CeilToInt(MPCost()) - Mathf.CeilToInt(GetMp());
	}

	public override void ForceMaxMP()
	{
		if (mData.Id >0)
			mMp = MPCost();
	}
}

public class PuzzleMonsterEnemy : PuzzleMonster
{
	public PuzzleMonsterEnemy(PuzzleSceneInstance scene, int dataId) : base(scene)
	{

	}
}
