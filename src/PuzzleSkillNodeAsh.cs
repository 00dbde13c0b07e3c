/*
 * A skill node that never drops, pops or generates items, reports itself as a skill node rather
 * than a normal one, and lets any node pass by it.
 */
using UnityEngine;

public class PuzzleSkillNodeAsh : PuzzleNodeInstance {
	public PuzzleSkillNodeAsh(NodeKey key,
		PuzzleBlock block,
		System.Collections.Generic.List<PuzzleBlock> subBlocks) :
		base(key,
			block,
			subBlocks) {
	}

	public override bool CanDrop() {
		return false;
	}

	public override bool CanPop(
		PuzzlePoppingMethod popMethod) {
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

	public override bool CanPassBy(PuzzleNode node) {
		return true;
	}
}
