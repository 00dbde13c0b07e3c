/*
 * Skill act that pops a random set of normal blocks, together with the targets in range of each
 * one. OnPickNode stores the picked node, reports its mapped coordinates to GameMain and ends
 * picking. CastingSkill then draws the blocks, locks them and plays a hit effect on each. After
 * 0.2 seconds it calls UseFromBlock for every block; that call unlocks the block and pops its
 * range through PuzzlePopGroupSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

/// <summary>
/// 隨機炸消除
/// </summary>
public class PuzzleSkillActRandomBombing : PuzzleSkillAct
{
    public PuzzleSkillActRandomBombing(GameDataSkill.SkillActData data) : base(data)
    {

    }
    public override void UseFromBlock(PuzzleBlockInstance trigger)
    {
        base.UseFromBlock(trigger);
        PuzzleNodeInstance node = trigger.StayingNode;
        // This undoes the Lock taken in CastingSkill before the pop.
        node.UnLock();
        node.SceneNode.FSM.DoIdle();

        PuzzlePatternGroup group = GameSkillManager.Instance.GetTargetsInRange(trigger, mData);
        PuzzlePopGroup popGroup = new PuzzlePopGroupSkill(node, group.BlockList);
        popGroup.Pop(true);
    }

    public override bool OnPickNode(PuzzleNodeInstance node)
    {
        base.OnPickNode(node);
        mPickNode = node;

        Vector2 pos = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);
        // Maps the pivoted block coordinate with the same formula on both axes. For example, x = 9
        // gives (9 - 1) / 4 - 1 = 1.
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
        // Draws how many blocks to hit from mData.Count, weighted by mData.CountProb.
        int recoverSum = GameUtility.RandomFromList(mData.Count, mData.CountProb);
        List<PuzzleBlockInstance> blocks = mPickNode.StayingBlock.PuzzleCoreScene.GetRandomNormalBlocks(recoverSum, mData);

        for (int i = 0, imax = blocks.Count; i < imax; i++)
        {
            PuzzleBlockInstance block = blocks[i];
            // This lock is released by UnLock in UseFromBlock when this block's timer fires.
            block.StayingNode.Lock();

            // Places the effect 0.8 block heights below the node, with local z raised by 100.
            Vector3 pos = block.StayingNode.SceneNode.transform.parent.TransformPoint(block.StayingNode.SceneNode.transform.localPosition - new Vector3(0, GameMain.Instance.GetBlockSize(0).y * 0.8f, -100));
            GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), pos, Vector3.one, Quaternion.identity);
            UnityTimer.Start(GameMain.Instance, 0.2f, () =>
            {
                // block is declared inside the loop body, so each timer closure captures its own
                // block.
                UseFromBlock(block);
            });
        }

        // The sound plays once per cast, after the same 0.2 s delay, even when no blocks were
        // drawn.
        UnityTimer.Start(GameMain.Instance, 0.2f, () =>
        {
            GameSoundManager.Instance.Play(e.SFX, 0.1f, true, GameSoundManager.SFXPriority.Kickable, GameSoundManager.SFXSourceType.Basic);
        });
    }
}
