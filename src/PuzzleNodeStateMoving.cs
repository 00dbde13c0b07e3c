/*
 * On entering, releases the node from its block and tweens it to its targeting block in the style
 * set on the machine. When the tween completes, it stays the node on that block, calls OnMoveDone
 * and returns to Idle.
 */
using UnityEngine;
using DG.Tweening;
using PelviRio;
public class PuzzleNodeStateMoving : GamePuzzleNodeState
{

    public PuzzleNodeStateMoving(GamePuzzleNode node)
        : base(node)
    {
    }

    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Moving;
    }

    public override void DoBeforeEntering(IFSMHost host)
    {
        base.DoBeforeEntering(host);
        mOwner.OnMoveStart();
        // The old block is left before the tween starts, and the target is not claimed until the
        // node arrives.
        mOwner.NodeInstance.StayingBlock.Leave(mOwner.NodeInstance);
        Transform target = mOwner.NodeInstance.TargetingBlock.SceneBlock.transform;
        if (mOwner.FSM.NodeMoveType == GamePuzzleNodeFSM.MoveType.Scale)
        {
            // Scale shrinks the node to 0.1 over 0.3 s, moves it to the target while small, then
            // grows it back over 0.3 s.
            mOwner.transform.DOScale(0.1f, 0.3f).OnComplete(delegate
            {
                mOwner.transform.position = target.position;
                mOwner.transform.DOScale(1, 0.3f).OnComplete(delegate
                {
                    mOwner.NodeInstance.TargetingBlock.Stay(mOwner.NodeInstance);
                    mOwner.OnMoveDone();
                    mFSM.PerformTransition(mFSM.GetTransition((int)GamePuzzleNodeFSM.StateUniqueId.Idle));
                });
            });
        }
        else if (mOwner.FSM.NodeMoveType == GamePuzzleNodeFSM.MoveType.Jump)
        {
            // Reparented while keeping its world position, so the jump starts where the node is;
            // it makes one jump of power 1.5 over 0.5 s.
            mOwner.transform.SetParent(GameMain.Instance.NodeUpperLayer, true);
            mOwner.transform.DOJump(target.position, 1.5f, 1, 0.5f, false).OnComplete(delegate
            {
                mOwner.NodeInstance.TargetingBlock.Stay(mOwner.NodeInstance);
                mOwner.OnMoveDone();
                mFSM.PerformTransition(mFSM.GetTransition((int)GamePuzzleNodeFSM.StateUniqueId.Idle));
            });
        }
        else if (mOwner.FSM.NodeMoveType == GamePuzzleNodeFSM.MoveType.Move)
        {
            // Slides straight to the target over 0.5 s with OutQuad easing.
            mOwner.transform.DOMove(target.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(delegate
            {
                mOwner.NodeInstance.TargetingBlock.Stay(mOwner.NodeInstance);
                mOwner.OnMoveDone();
                mFSM.PerformTransition(mFSM.GetTransition((int)GamePuzzleNodeFSM.StateUniqueId.Idle));
            });
        }
    }

}
