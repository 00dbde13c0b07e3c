/*
 * Ashing act whose block effect only ends the cast on ally 0 through the base call.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActAshing : PuzzleSkillAct
{
	public PuzzleSkillActAshing(GameDataSkill.SkillActData data) : base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);

	}
}
