/*
 * Skill act that forces a random set of normal blocks to the skill target's first node value.
 * OnPickNode reports the picked node's mapped coordinates to GameMain and ends picking.
 * CastingSkill draws the blocks, passing that value as an exclusion, then locks each block and
 * plays an effect. After 0.2 seconds, UseFromBlock unlocks each block and executes a forced key
 * carrying the new value.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public class PuzzleSkillActRandomColoring : PuzzleSkillAct
{
    public PuzzleSkillActRandomColoring(GameDataSkill.SkillActData data) : base(data)
    {

    }
    public override void UseFromBlock(PuzzleBlockInstance trigger)
    {
        base.UseFromBlock(trigger);
        PuzzleNodeInstance node = trigger.StayingNode;
        node.UnLock();
        node.SceneNode.FSM.DoIdle();

        PuzzleNodeInstance.NodeKey pks = new PuzzleNodeInstance.NodeKey();
        // Takes the target's first value, as CastingSkill does. A target with no values throws at
        // this line.
        pks.Prop.Value = (PuzzleNodeInstance.NodeValue)GameSkillManager.Instance.LoadTarget(mData.TargetId).Values[0];
        pks.Force = true;
        // Copies the node's current combo flag into the key rather than clearing it.
        pks.Prop.Combo = node.IsComboNode();
        pks.GeneratingEff = "FX_LastBouns_Target";
        trigger.ExecuteKey(pks);
    }

    public override bool OnPickNode(PuzzleNodeInstance node)
    {
        base.OnPickNode(node);
        mPickNode = node;

        Vector2 pos = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);
        // Same mapping as in the bombing skill. For example, x = 13 gives (13 - 1) / 4 - 1 = 2.
        pos.x = (pos.x - 1) / 4 - 1;
        pos.y = (pos.y - 1) / 4 - 1;

        GameMain.Instance.OnPetSkillCasting(pos.x, pos.y);
        GameMain.Instance.EndPicking(this);

        return true;
    }

    /// <summary>
    /// 施放技能
    /// </summary>
    public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
    {
        int recoverSum = GameUtility.RandomFromList(mData.Count, mData.CountProb);
        List<int> targets = GameSkillManager.Instance.LoadTarget(mData.TargetId).Values;
        List<PuzzleNodeInstance.NodeValue> excludes = new List<PuzzleNodeInstance.NodeValue>();
        // A negative first value leaves the exclusion list empty. Otherwise that value is excluded
        // from the random pick; for example, target 3 excludes NodeValue 3.
        if (targets[0] >= 0) { excludes.Add((PuzzleNodeInstance.NodeValue)targets[0]); }

        List<PuzzleBlockInstance> blocks = mPickNode.StayingBlock.PuzzleCoreScene.GetRandomNormalBlocks(recoverSum, mData, PuzzleSceneInstance.RandomPickPriority.NonAutoFirst, excludes);

        for (int i = 0, imax = blocks.Count; i < imax; i++)
        {
            PuzzleBlockInstance block = blocks[i];
            // This lock is released by UseFromBlock when this block's 0.2 s timer fires.
            block.StayingNode.Lock();

            // Unlike bombing, the effect sits 0.5 block heights above the node, with local z
            // lowered by 100.
            Vector3 pos = block.StayingNode.SceneNode.transform.parent.TransformPoint(block.StayingNode.SceneNode.transform.localPosition + new Vector3(0, GameMain.Instance.GetBlockSize(0).y * 0.5f, -100));
            GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), pos, Vector3.one, Quaternion.identity);
            UnityTimer.Start(GameMain.Instance, 0.2f, () =>
            {
                // Each iteration declares its own block, so every closure acts on a different
                // block.
                UseFromBlock(block);
            });
        }

        UnityTimer.Start(GameMain.Instance, 0.2f, () =>
        {
            GameSoundManager.Instance.Play(e.SFX, 0.1f, true, GameSoundManager.SFXPriority.Kickable, GameSoundManager.SFXSourceType.Basic);
        });
    }
}
