/*
 * Act created for Icing ids; its block effect only passes through to the base, which ends the
 * cast.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActFrozen : PuzzleSkillAct
{
	public PuzzleSkillActFrozen(GameDataSkill.SkillActData data) : base(data)
	{
	}
	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
    }
}
