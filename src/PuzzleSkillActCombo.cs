/*
 * Combo act: the pick only locks a valid node and starts the pet cast. At the cast-done event,
 * each normal block whose node passes IsTargetNode is locked and gets a hit effect, and when that
 * effect finishes, its node is rebuilt in place as a combo node of the same colour.
 */
using PelviRio;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActCombo : PuzzleSkillAct
{
	public PuzzleSkillActCombo(GameDataSkill.SkillActData data) : base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		trigger.StayingNode.UnLock();
		PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
		// Forcing a key with the same Value swaps the node for its combo form while keeping its
		// colour.
		key.Force = true;
		key.Prop.Value = trigger.StayingNode.Value;
		key.Prop.Combo = true;
		key.GeneratingEff = "FX_ExchangeCombo";
		trigger.ExecuteKey(key);
	}
	public override bool OnPickNode(PuzzleNodeInstance node)
	{
        base.OnPickNode(node);

        mPickNode = node;
        mPickNode.Lock();

		GameMain.Instance.OnPetSkillCasting(0, 0);
		GameMain.Instance.EndPicking(this);
		return true;
	}
    public override bool IsTargetNode(PuzzleNodeInstance node)
    {
        // Excludes combo nodes and nodes for which HasContinuousNode reports true.
        return  node.CanBePopped() && 
                node.IsNormalNode() && 
                !node.IsComboNode() && 
                !node.HasContinuousNode(null);
    }
    public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
    {
        // The picked node is released first and is converted only if the board scan finds it like
        // any other.
        mPickNode.UnLock();
        mPickNode.SceneNode.FSM.DoIdle();
		List<PuzzleBlockInstance> canUseList = mPickNode.StayingBlock.PuzzleCoreScene.GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, true, null, true, null, false);
		for (int i = 0; i < canUseList.Count; i++)
		{ 
			PuzzleBlockInstance toChange = canUseList[i];
			PuzzleNodeInstance toNode = toChange.StayingNode;
			if (!IsTargetNode(toNode))
				continue;
			toNode.Lock();
			Vector3 worldPos = toNode.SceneNode.transform.parent.TransformPoint(toNode.SceneNode.transform.localPosition + new Vector3(0f, .5f * GameMain.Instance.GetBlockSize(0).y, -100f));
			GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), worldPos, Vector3.one, Quaternion.identity, 
				delegate ()
				{
					Singleton<GameSoundManager>.Instance.Play(e.SFX, 0.1f, true, GameSoundManager.SFXPriority.Kickable, GameSoundManager.SFXSourceType.Basic);
					UseFromBlock(toChange);
				}, 0.7f);
		}

	}
}
