/*
 * Skill act whose UseFromBlock override is empty and skips the base call, so triggering it from a
 * block has no effect.
 */
using UnityEngine;
using PelviRio;

public class PuzzleSkillActWaterGunning : PuzzleSkillAct
{
    public PuzzleSkillActWaterGunning(GameDataSkill.SkillActData data) : base(data)
    {

    }
    public override void UseFromBlock(PuzzleBlockInstance trigger)
    {
        
    }
}
