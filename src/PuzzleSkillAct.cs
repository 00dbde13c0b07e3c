/*
 * Base for skill actions: CreateAct maps a data ActId to a subclass, and Use dispatches by target
 * type. Pick targets enter picking mode so a tap reaches OnPickNode, Self adds a skill status to
 * scene 0, Drops rolls over this turn's dropped blocks, and other types ask the caster for targets
 * and hit random ones. Each act listens for the cast-done animation event in its constructor, and
 * subclasses do their work in UseFromBlock, whose base call ends the cast on ally 0.
 */
using PelviRio;
using System;
using System.Collections.Generic;
using UnityEngine;
////PuzzleSkillAct 은 skill data instance라고 생각해주세요
//대부분 즉발형
public abstract class PuzzleSkillAct : GameMain.ScreenPicker
{
    /// <summary>
    /// Numeric values follow data ActIds: None is -1 and Fire is 0, then each later member counts
    /// up in order, so inserting a member shifts every later id.
    /// </summary>
    public enum ActType {
        None = -1,
        Fire,
        Ice,
        Bomb,
        Icing,
        Helmeting,
        Helmet,
        Poisoning,
        Poison,
		StepRuin,
		firing,
		ashing,
		ash,
		blocking,
		blocker,
		waterGun,
		waterGunning,
		recover,
		recovering,
		transform,
		Paint,
		Combo,
		Shuffle,
		RandomBombing,
		RandomColoring,
        Rocketing,
        Count,
    }
	/// <summary>
	/// Drawn once in the constructor through GetCount, so a random count stays fixed for the act's
	/// lifetime.
	/// </summary>
	protected int pickNodeNum;
    protected PuzzleNodeInstance mPickNode;
    protected GameDataSkill.SkillActData mData;
    public PuzzleSkillAct(GameDataSkill.SkillActData data) 
    {
        mData = data;
        pickNodeNum = GetCount();
        CitrusEventManager.instance.AddListener<CharacterAnimControll.CastSkillDoneEvent>(CastingSkill, true);
    }

    public static PuzzleSkillAct CreateAct(GameDataSkill.SkillActData data)
    {
        // Ids with no case, such as None, blocker, waterGun and Count, log an error and return
        // null.
        switch ((ActType)data.ActId)
        {
            case ActType.Icing:
                return new PuzzleSkillActFrozen(data);
            case ActType.Ice:
                return new PuzzleSkillActIce(data);
            case ActType.Bomb:
                return new PuzzleSkillActBombing(data);
            case ActType.Helmeting:
                return new PuzzleSkillActHelmeting(data);
            case ActType.Helmet:
                return new PuzzleSkillActHelmet(data);
            case ActType.Poisoning:
                return new PuzzleSkillActPoisoning(data);
            case ActType.Poison:
                return new PuzzleSkillActPoison(data);
			case ActType.StepRuin:
				return new PuzzleSkillActStepRuin(data);
			case ActType.firing:
				return new PuzzleSkillActFiring(data);
			case ActType.Fire:
				return new PuzzleSkillActFire(data);
			case ActType.ashing:
				return new PuzzleSkillActAshing(data);
			case ActType.ash:
				return new PuzzleSkillActAsh(data);
			case ActType.blocking:
				return new PuzzleSkillActBlocking(data);
			case ActType.waterGunning:
				return new PuzzleSkillActWaterGunning(data);
			case ActType.recover:
				return new PuzzleSkillActRecover(data);
			case ActType.recovering:
				return new PuzzleSkillActRecovering(data);
			case ActType.transform:
				return new PuzzleSkillActTransform(data);
			case ActType.Paint:
				return new PuzzleSkillActPainting(data);
			case ActType.Combo:
				return new PuzzleSkillActCombo(data);
			case ActType.Shuffle:
				return new PuzzleSkillActShuffling(data);
			case ActType.RandomBombing:
				return new PuzzleSkillActRandomBombing(data);
			case ActType.RandomColoring:
				return new PuzzleSkillActRandomColoring(data);
            case ActType.Rocketing:
                return new PuzzleSkillActRocketing(data);
            default:
                GameDebug.LogError("No Act found for id " + data.ActId);
                return null;
        }
    }

	protected virtual void StartPick()
	{
		GameMain.Instance.StartPicking(this);
        // Acts that return false from DarkOnPanOrNode highlight the board edges and every node
        // that passes IsTargetNode.
        if (NeedHilites())
        {
            GameMain.Instance.GetScene(0).HiliteEdges();
            GameMain.Instance.GetScene(0).OperateOnAllNodes(IsTargetNode, HiliteTargetNode);
        }
	}

    protected bool NeedHilites()
    {
        return !DarkOnPanOrNode();
    }

    public virtual bool IsTargetNode(PuzzleNodeInstance node)
    {
		return true;
    }
    public virtual void HiliteTargetNode(PuzzleNodeInstance node)
    {
		// The index is the node's row-major cell, y * Width + x; e.g. cell (2,3) on a board 7 wide
		// gives 23.
		UnityScene.GetCurrentScene().HiliteObject(node.SceneNode.gameObject, true, node.StayingBlock.Coord.y * node.StayingBlock.SceneInstance.Width + node.StayingBlock.Coord.x, false);
		node.StayingBlock.SceneBlock.HiliteUpperObjs();
    }

	public virtual void Cancel()
	{
		GameDataSkillTarget dt = GetTarget();
		// Only Pick targets need undoing, since only they entered picking mode.
		switch (dt.Type)
		{
			case (int)GameDataSkillTarget.SkillTargetType.Pick:
				GameMain.Instance.EndPicking(this);

                if (NeedHilites())
                    UnityScene.GetCurrentScene().RemoveAllHilite();
                
                break;
		}
	}

	public virtual void Use(PuzzleSkill.SkillCaster caster)
	{
		GameDataSkillTarget dt = GetTarget();
		switch (dt.Type)
		{
			case (int)GameDataSkillTarget.SkillTargetType.Pick:
				StartPick();
				break;
			case (int)GameDataSkillTarget.SkillTargetType.Self:
				// Self queues a skill status on scene 0, built from the skill id stored in
				// Damage[0].
				PuzzleStateSkill skill  = new PuzzleStateSkill(
					null, 
					PuzzleNodeInstance.NodeState.Skill, 
					0,
					GameSkillManager.Instance.CreateSkill(mData.Damage[0]) );
				GameMain.Instance.GetScene(0).PuzzleStatus.Add(skill);
				break;
			case (int)GameDataSkillTarget.SkillTargetType.Drops:
				List<PuzzleBlockInstance> dropedList = GameMain.Instance.GetScene(0).GameTurnInfo.CurrenTrunDropBlocks;
				if (dropedList.Count > 0)
				{
					dropedList = GameSkillManager.Instance.GetTargetsBySkillTarget(dropedList[0], mData, dropedList);
				}
				int count = GetCount();
				for (int i = 0; i < count; i++)
				{
					if (dropedList.Count == 0)
						break;
					// Each roll succeeds with the Damage[0] skill's Probability percent. A miss
					// decrements i so the attempt is not spent, but the block is still discarded;
					// e.g. with count 2 and Probability 50, blocks are dropped one by one until
					// two rolls succeed or the list runs out.
					int rand = UnityEngine.Random.Range(0, 100);
					int prob = GameSkillManager.Instance.LoadSkill(mData.Damage[0]).Probability;
					if (rand < prob)
					{
						PuzzleBlockInstance block = dropedList[0];
						UseFromBlock(block);
					}
					else
					{
						i--;
					}
					dropedList.RemoveAt(0);
				}
                break;

            default:
                {
                    //트리거로 동작
                    List<PuzzleBlockInstance> targets = caster.GetTargets(dt);
                    if (targets != null)
                    {
                        int targetCount = GetCount();
                        for (int i = 0; i < targetCount; i++)
                        {
                            if (targets.Count == 0)
                                break;
                            // Picks without repeats, since each chosen block is removed, so at
                            // most the smaller of count and target total are hit.
                            int rand = UnityEngine.Random.Range(0, targets.Count);
                            PuzzleBlockInstance block = targets[rand];
                            targets.RemoveAt(rand);
                            UseFromBlock(block);
                        }
                    }
                }
                break;
        }

    }

	public virtual void UseFromBlock(PuzzleBlockInstance trigger)
	{
		// Ends the cast on the first ally of scene 0, which zeroes its MP; subclasses call this
		// before applying their own effect.
		GameMain.Instance.GetScene(0).GetAlly(0).SkillCastDone();
	}

	public int Damage()
	{
		return mData.Damage[0];
	}

	public GameDataSkillTarget GetTarget()
	{
		return GameSkillManager.Instance.LoadTarget(mData.TargetId);
	}

	public int GetCount()
	{
		// A first count of -1 means unlimited and becomes 999, so loops run until targets run out;
		// otherwise a count is drawn from Count, weighted by CountProb.
		if (mData.Count[0] == -1)
			return 999;

		return GameUtility.RandomFromList<int>(mData.Count, mData.CountProb);
	}

	public virtual bool OnPickNode(PuzzleNodeInstance node)
	{
		// Clears highlights and records skin use; overrides decide whether the pick is accepted.
		UnityScene.GetCurrentScene().RemoveAllHilite();
		GameMain.Instance.UseSkin();
		GameLevelManager.Instance.HaveUseSkin = true;
		return true;
	}
	public virtual void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{

	}


	public virtual int GetAnimId()
	{
		return mData.AnimId;
	}

	/// <summary>
	/// Defaults to true, which skips target highlights in StartPick and Cancel.
	/// </summary>
	public virtual bool DarkOnPanOrNode()
	{
		return true;
	}
}
