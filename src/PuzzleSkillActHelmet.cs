/*
 * Helmet act that relies entirely on the base behaviour of PuzzleSkillAct.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActHelmet : PuzzleSkillAct
{
	public PuzzleSkillActHelmet(GameDataSkill.SkillActData data) : base(data)
	{
	}
}
