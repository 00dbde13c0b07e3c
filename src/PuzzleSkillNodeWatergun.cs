/// <summary>
/// A skill node that cannot be popped or generate items and counts as a skill node; it keeps the
/// base class's dropping behaviour.
/// </summary>
public class PuzzleSkillNodeWaterGun : PuzzleNodeInstance {
    public PuzzleSkillNodeWaterGun(NodeKey key,
        PuzzleBlock block,
        System.Collections.Generic.List<PuzzleBlock> subBlocks) :
        base(key,
            block,
            subBlocks) {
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
}
