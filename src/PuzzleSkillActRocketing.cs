/*
 * Skill act that turns one picked node into an H1 or V1 item. OnPickNode accepts only normal,
 * non-combo, poppable nodes; it locks the chosen node and starts the cast. CastingSkill plays the
 * hit effect there, and after 0.2 seconds it calls UseFromBlock, which unlocks the node and forces
 * the item key onto its block.
 */
using UnityEngine;
using PelviRio;

/// <summary>
/// 特定形狀消除 -> 直線 
/// </summary>
public class PuzzleSkillActRocketing : PuzzleSkillAct
{
    public PuzzleSkillActRocketing(GameDataSkill.SkillActData data) : base(data)
    {

    }
    public override void UseFromBlock(PuzzleBlockInstance trigger)
    {
        base.UseFromBlock(trigger);
        // Unlocks the stored picked node rather than the trigger's node. CastingSkill passes that
        // node's block as the trigger, so the two are the same there.
        mPickNode.UnLock();
        mPickNode.SceneNode.FSM.DoIdle();

        PuzzleNodeInstance.NodeKey pks = new PuzzleNodeInstance.NodeKey();
        pks.Prop.Type = PuzzleNodeInstance.NodeType.Item;
        // Random.Range(0, 2) on ints returns 0 or 1, so H1 and V1 each come up half the time.
        pks.Prop.Item = Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1;
        // The key sets no node value and no combo flag.
        pks.Prop.Value = PuzzleNodeInstance.NodeValue.None;
        pks.Force = true;
        pks.Prop.Combo = false;
        pks.GeneratingEff = "FX_LastBouns_Target";
        trigger.ExecuteKey(pks);
    }

    public override bool DarkOnPanOrNode()
    {
        return false;
    }

    public override bool IsTargetNode(PuzzleNodeInstance node)
    {
        return node.IsNormalNode() && !node.IsComboNode() && node.CanBePopped();
    }

    public override bool OnPickNode(PuzzleNodeInstance node)
    {
        // A rejected node returns false before base.OnPickNode runs, so nothing is stored or
        // locked.
        if (!this.IsTargetNode(node)) { return false; }

        base.OnPickNode(node);
        mPickNode = node;
        // The node stays locked until UseFromBlock unlocks it.
        mPickNode.Lock();

        Vector2 pos = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);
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
        Vector3 pos = mPickNode.SceneNode.transform.parent.TransformPoint(mPickNode.SceneNode.transform.localPosition + new Vector3(0, GameMain.Instance.GetBlockSize(0).y * 0.5f, -100));
        GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), pos, Vector3.one, Quaternion.identity);

        UnityTimer.Start(GameMain.Instance, 0.2f, () =>
        {
            // mPickNode is read when the timer fires, so it must still hold the picked node at
            // that moment.
            UseFromBlock(mPickNode.StayingBlock);
            GameSoundManager.Instance.Play(e.SFX, 0.1f, true, GameSoundManager.SFXPriority.Kickable, GameSoundManager.SFXSourceType.Basic);
        });
    }




}
