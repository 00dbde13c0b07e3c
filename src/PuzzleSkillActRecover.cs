/*
 * Skill act that adds a Recover state key to the triggering block's node, passing 0 and the first
 * Damage value.
 */
using UnityEngine;

public class PuzzleSkillActRecover : PuzzleSkillAct {
    public PuzzleSkillActRecover(GameDataSkill.SkillActData data)
        : base(data) {
    }

    public override void UseFromBlock(PuzzleBlockInstance trigger) {
        base.UseFromBlock(trigger);

        PuzzleNodeInstance.StateKey recoverKey = new PuzzleNodeInstance.StateKey(PuzzleNodeInstance.NodeState.Recover, 0, mData.Damage[0]);
        trigger.StayingNode.AddNodeState(recoverKey);
    }
}
