/*
 * Fire act that keeps every base behaviour, including ending the cast.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class PuzzleSkillActFire : PuzzleSkillAct
{
	public PuzzleSkillActFire(GameDataSkill.SkillActData data) : base(data)
	{
	}
}
