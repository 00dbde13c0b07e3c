/*
 * Resting state of a node. Each frame Act looks for a pop: a combo node with a continuous chain
 * pops its combo group at once, while other nodes read the click group recorded for their block to
 * show or clear the item they would merge into. Reason then decides whether to leave, checking in
 * order: drop when the next target can be entered, auto-pop once the lift timer passes the node's
 * delay, or drop out when both the node and its block allow it.
 */
using UnityEngine;
using PelviRio;
public class PuzzleNodeStateIdle : GamePuzzleNodeState
{
    public PuzzleNodeStateIdle(GamePuzzleNode node)
           : base(node)
    {
    }


    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Idle;
    }

    public override void DoBeforeEntering(IFSMHost host)
    {
        base.DoBeforeEntering(host);
        mOwner.SetRow();
    }

    public override void DoBeforeLeaving(IFSMHost host)
    {
        base.DoBeforeLeaving(host);
        mOwner.OnLeavingIdle();
    }


    public override void Act(IFSMHost host)
    {
        base.Act(host);
        PuzzlePoppingMethod poppingMethod = mOwner.NodeInstance.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.Chain);
        if (mOwner.NodeInstance.IsComboNode() && mOwner.NodeInstance.HasContinuousNode(poppingMethod))
        {
            PuzzlePopGroupCombo group = new PuzzlePopGroupCombo(mOwner.NodeInstance);
            if (group.CanPop())
            {

                group.Pop(true);
            }
        }
        else
        {
            PuzzleBlockInstance block = mOwner.NodeInstance.StayingBlock;
            if (block != null)
            {
                // NodeInGroupFlag is indexed by the block's scene index and can hold null for a
                // block that is in no group.
                PuzzlePopGroupClick popGroup = mOwner.NodeInstance.StayingBlock.PuzzleCoreScene.NodeInGroupFlag[block.GetIdxInScene()];
                PuzzleNodeInstance.ItemType item = PuzzleNodeInstance.ItemType.None;
                if (popGroup != null && !popGroup.Invalid && popGroup.CanPop())
                {
                    if (mOwner.NodeInstance.IsNormalNode())//In this case only normal node can merge into item
                    {
                        // The item shown depends on how many nodes are in the group.
                        item = PuzzlePopGroupClick.ItemFromCount(popGroup.NodeCount());
                    }
                    else if (mOwner.NodeInstance.IsItemNode() && popGroup.NodeCount() > 1 && popGroup.PopList.Contains(mOwner.NodeInstance))
                    {
                        item = PuzzleNodeInstance.ItemType.H1;
                        mOwner.PlayMergingHint();
                    }

                }

                // When no item applies, indicators are cleared across the whole group, or only on
                // this node when it has no group.
                if (item != PuzzleNodeInstance.ItemType.None)
                    mOwner.UpdateIndicate(item);
                else if (popGroup != null)
                {
                    for (int i = 0; i < popGroup.PopList.Count; i++)
                    {
                        if (popGroup.PopList[i].SceneNode != null)
                            popGroup.PopList[i].SceneNode.RemoveIndicates();
                    }
                }
                else
                    mOwner.RemoveIndicates();
            }
        }
    }

    public override void Reason(IFSMHost host)
    {
        // The lift timer only runs for nodes that have an auto-pop delay.
        if (mOwner.NodeInstance.AutoPopDelay > 0)
            mOwner.FSM.LiftTimer += Time.deltaTime;
        if (mOwner.NodeInstance.DroppingTargets.Count > 0 && mOwner.NodeInstance.DroppingTargets.Peek().CanPassBlock(mOwner.NodeInstance, PuzzleScene.PuzzleDir.None))
        {
            mFSM.DoDropping();
        }
        else if (mOwner.NodeInstance.AutoPopDelay > 0 && mOwner.NodeInstance.AutoPopDelay < mOwner.FSM.LiftTimer && !GameMain.Instance.GetScene(0).AutoPopItemTrigger && mOwner.NodeInstance.DroppingTargets.Count == 0)
        {
            // Setting the scene's flag keeps other idle nodes out of this branch while the flag
            // stays set. A node without a pop method pops itself; any other node goes through
            // Popping.
            GameMain.Instance.GetScene(0).AutoPopItemTrigger = true;
            if (mOwner.NodeInstance.PopMethod == null)
                mOwner.NodeInstance.PopSelf(true);
            else
                mFSM.DoPop();
        }
        else if (mOwner.NodeInstance.CanDropOut() && mOwner.NodeInstance.StayingBlock.CanDropOutFrom)
        {
            mFSM.DoDropOut();
        }
    }
}
