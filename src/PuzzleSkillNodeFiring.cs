/*
 * An expanding skill node that spreads Fire nodes carrying its own skill's id. It may expand only
 * after its Skill state has counted at least one turn.
 */
using System;

public class PuzzleSkillNodeFiring : PuzzleNodeExpending {
    public PuzzleSkillNodeFiring(NodeKey key,
        PuzzleBlock block,
        System.Collections.Generic.List<PuzzleBlock> subBlocks) :
        base(key,
            block,
            subBlocks) {
    }

    public override NodeKey GetExpandKey() {
        var result = new NodeKey();
        result.Prop.Type = NodeType.Fire;
        // The node must hold a Skill state that is a PuzzleStateSkill; with no such state, the
        // cast yields null and reading Skill throws.
        var skill = PuzzleStatus.Find((PuzzleState s) => s.State == NodeState.Skill);
        result.States.Add(new StateKey(NodeState.Skill, 0, (skill as PuzzleStateSkill).Skill.SkillId()));
        result.Force = true;
        return result;
    }

    public override bool CanExpand() {
        var skill = PuzzleStatus.Find((PuzzleState s) => s.State == NodeState.Skill);
        // Counter rises on each OnNewTurn, so expansion waits for the first new turn after the
        // state was created.
        return base.CanExpand() && skill.Counter > 0;
    }

    public override bool CanDrop() {
        return true;
    }

	public override bool IsSkillNode()
	{
		return true;
	}
}
