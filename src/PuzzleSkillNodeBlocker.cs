/*
 * A skill node that cannot drop, pop or generate items and reports itself as a skill node rather
 * than a normal node.
 */
using UnityEngine;

public class PuzzleSkillNodeBlocker : PuzzleNodeInstance {
	public PuzzleSkillNodeBlocker(NodeKey key,
		PuzzleBlock block,
		System.Collections.Generic.List<PuzzleBlock> subBlocks) :
		base(key,
			block,
			subBlocks) {
	}

	public override bool CanDrop() {
		return false;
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

	public override bool CanPop(
		PuzzlePoppingMethod popMethod) {
		return false;
	}
}
