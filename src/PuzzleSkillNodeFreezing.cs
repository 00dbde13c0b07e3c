/*
 * A skill node that delays its own pop. A hit only sets mPopped, and the real SelfPop runs at the
 * next OnNewTurn. It can drop, is always poppable by neighbours and never chains with other nodes.
 */
using UnityEngine;

public class PuzzleSkillNodeFreezing : PuzzleNodeInstance {
	protected bool mPopped;

	public PuzzleSkillNodeFreezing(NodeKey key,
		PuzzleBlock block,
		System.Collections.Generic.List<PuzzleBlock> subBlocks) :
		base(key,
			block,
			subBlocks) {
	}

	public override bool ContinuousTo(PuzzleNodeInstance node) {
		return false;
	}

	/// <summary>
	/// Replaces the normal pop so a hit during the current turn only records the pop; nothing is
	/// removed until the turn advances.
	/// </summary>
	public override void Pop(PuzzlePoppingMethod popMethod) {
		mPopped = true;
	}

	public override bool CanDrop() {
		return true;
	}

	public override bool CanGenerateItem() {
		return false;
	}

	public override bool IsNormalNode() {
		return false;
	}

	public override bool IsSkillNode() {
		return true;
	}

	public override bool CanPoppedByNeighbour(PuzzlePoppingMethod popMethod) {
		return true;
	}

	public override void OnNewTurn() {
		base.OnNewTurn();
		// The base turn processing runs first, then the deferred pop uses a SelfPop method made by
		// CreatePoppingMethod.
		if (mPopped) {
			base.Pop(CreatePoppingMethod(
				PuzzlePoppingMethod.ElimitateType.SelfPop));
		}
	}
}
