/*
 * Helmeting act: for each trigger block, it ends the cast and adds a Helmet state, built with
 * Damage[0], to the node of every block in the skill's range.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActHelmeting : PuzzleSkillAct
{
	public PuzzleSkillActHelmeting(GameDataSkill.SkillActData data) : base(data)
	{
	}
	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		PuzzlePatternGroup pg = GameSkillManager.Instance.GetTargetsInRange(trigger, mData);

		PuzzleNodeInstance.StateKey key = new PuzzleNodeInstance.StateKey(PuzzleNodeInstance.NodeState.Helmet, 0, mData.Damage[0]);
		foreach (PuzzleBlockInstance b in pg.BlockList)
		{
			b.StayingNode.AddNodeState(key);
		}
	}
}
