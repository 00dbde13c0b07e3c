/*
 * Skill act that calls AddMoveStep with 1 when the caster's targets number no more than
 * GetCount(), and with mData.Damage[0] otherwise. For example, 5 targets against a count of 3 uses
 * Damage[0].
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;

public class PuzzleSkillActStepRuin : PuzzleSkillAct
{
    public PuzzleSkillActStepRuin(GameDataSkill.SkillActData data) : base(data)
    {

    }

    public override void Use(PuzzleSkill.SkillCaster caster)
    {
        List<PuzzleBlockInstance> blocks = caster.GetTargets(GetTarget());
        int stepCount = blocks.Count <= GetCount() ? 1 : mData.Damage[0];

        GameMain.Instance.AddMoveStep(stepCount);
    }
}
