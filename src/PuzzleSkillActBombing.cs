/*
 * Bomb act the player aims by picking a node. OnPickNode validates and locks the node, shows a
 * target marker and starts the pet cast. When the cast-done event arrives, CastingSkill plays the
 * hit effect and, 0.2 seconds later, calls UseFromBlock, which unlocks the node and pops the
 * blocks in the skill's range around it.
 */
using PelviRio;
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActBombing : PuzzleSkillAct
{
	/// <summary>
	/// Target marker created in OnPickNode and unloaded after the pop.
	/// </summary>
	protected GameObject mTargetEff;
	public PuzzleSkillActBombing(GameDataSkill.SkillActData data) : base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		mPickNode.UnLock();
		mPickNode.SceneNode.FSM.DoIdle();
		PuzzlePatternGroup pg = GameSkillManager.Instance.GetTargetsInRange(trigger, mData);
		// Pops the trigger's node together with every block GetTargetsInRange returns, as one
		// skill pop group.
		PuzzlePopGroup pp = new PuzzlePopGroupSkill(trigger.StayingNode, pg.BlockList);

		pp.Pop(true);
        GameMain.UnloadObject(mTargetEff);
	}

	public override bool DarkOnPanOrNode()
	{
		return false;
	}

	public override bool IsTargetNode(PuzzleNodeInstance node)
	{
		return  node.CanBePopped() && 
                node.IsNormalNode() && 
                !node.IsComboNode();
	}
	public override bool OnPickNode(PuzzleNodeInstance node)
	{
		if (!IsTargetNode(node))
			return false;
        
        base.OnPickNode(node);
		mPickNode = node;
		mPickNode.Lock();
		Transform blockTf = node.SceneNode.transform.parent;
		Vector3 localPos = node.SceneNode.transform.localPosition;
		float offsetX = 0.0f, offsetY = 0.5f;
		Vector2 blockSize = GameMain.Instance.GetBlockSize(0);
		// Places the marker half a block above the node's position, in the block's space.
		Vector3 worldPos = blockTf.TransformPoint(localPos + new Vector3(offsetX, offsetY * blockSize.y, 0));
		mTargetEff = GameUtility.PlayPooledAuto("Character_Acher_target",
												GameMain.Instance.GetPopEffLayer("Character_Acher_target"),
												worldPos,
												Vector3.one, 
												Quaternion.identity,
                                                null,
                                                -1);

		Vector2 pivotedNodeCoord = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);

		// Remaps the pivoted coordinate for the pet cast call; e.g. x 1 gives -1, x 5 gives
		// (5-1)/4-1 = 0, and x 9 gives 1.
		pivotedNodeCoord.x = (pivotedNodeCoord.x - 1f) / 4f - 1f;
		pivotedNodeCoord.y = (pivotedNodeCoord.y - 1f) / 4f - 1f;

		GameMain.Instance.OnPetSkillCasting(pivotedNodeCoord.x, pivotedNodeCoord.y);

		GameMain.Instance.EndPicking(this);


		return true;
	}

	public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{
		Vector3 worldPos = mPickNode.SceneNode.transform.parent.TransformPoint(mPickNode.SceneNode.transform.localPosition + new Vector3(0.0f, 0.5f * GameMain.Instance.GetBlockSize(0).y, -100f));
		GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), worldPos, Vector3.one, Quaternion.identity, null, 1f);
		PelviRio.UnityTimer.Start(GameMain.Instance, 0.2f,
			delegate ()
			{
				// Runs 0.2 seconds after the hit effect starts.
				UseFromBlock(mPickNode.StayingBlock);

				Singleton<GameSoundManager>.Instance.Play(e.SFX, 0.1f, true, GameSoundManager.SFXPriority.Kickable, GameSoundManager.SFXSourceType.Basic);

			});

	}

}
