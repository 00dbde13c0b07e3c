/*
 * Blocking act whose UseFromBlock does nothing, so the base step that ends the cast never runs.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActBlocking : PuzzleSkillAct
{
	public PuzzleSkillActBlocking(GameDataSkill.SkillActData data) : base(data)
	{

	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
	}

}
