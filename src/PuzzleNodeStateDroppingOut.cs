/*
 * On entering, sends a popped node flying to a target position chosen by GameMain, calling the
 * owner's OnDropOutStart before the flight and OnDropOutDone after it. When there is no target, or
 * the node merges into an item, or it is itself an item, both hooks run at once with no flight.
 * Otherwise the flight waits out the node's pop delay on a timer, and chain or self pops pass a
 * per-node delay from their group to FlyToTarget.
 */
using UnityEngine;
using PelviRio;

public class PuzzleNodeStateDroppingOut : GamePuzzleNodeState
{

    public PuzzleNodeStateDroppingOut(GamePuzzleNode node)
        : base(node)
    {
    }

    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.DroppingOut;
    }

    public override void DoBeforeEntering(IFSMHost host)
    {
        base.DoBeforeEntering(host);
        Vector3 targetPos;
        if (GameMain.Instance.GetTargetPosition(mOwner.NodeInstance, out targetPos))
        {
            float popDelay = 0;
            if (mOwner.NodeInstance.PopMethod != null)
            {
                PuzzlePopGroup popGroup = mOwner.NodeInstance.PopMethod.PoppingGroup;
                if (popGroup != null)
                {
                    //Merge overlay into item node will handle by victory particle. 
                    if ((popGroup.IsMergeToItem() && mOwner.NodeInstance.IsNormalNode())
                        || mOwner.NodeInstance.IsItemNode())
                    {
                        mOwner.OnDropOutStart();//basiclly no drop out for this situation
                        mOwner.OnDropOutDone();
                        return;
                    }
                    else if (
                        mOwner.NodeInstance.PopMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Chain ||
                        mOwner.NodeInstance.PopMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.SelfPop)
                        popDelay = popGroup.GetDelay(mOwner.NodeInstance);
                }
            }
            ParticleSystem particle = null;
            mOwner.OnDropOutStart();
            float popStay = mOwner.GetPopDelay();
            // A nonzero pop delay is counted with GameMain as a flying node; popStay also sets
            // FlyToTarget's last argument, which is true only when the delay is zero.
            if (popStay != 0)
            {
                GameMain.Instance.AddFlyingNode(1);
            }
            // The flight starts once the owner's pop delay has elapsed, and OnDropOutDone runs
            // only when FlyToTarget calls back.
            PelviRio.Singleton<PelviRio.UnityTimer>.Instance.StartTimer(mOwner.GetPopDelay(), new PelviRio.Callback(delegate
            {
                GameMain.Instance.FlyToTarget(targetPos, ((UnityEngine.Object)particle != (UnityEngine.Object)null) ? ((Component)particle).transform : mOwner.transform, new PelviRio.Callback(() =>
                    {
                        mOwner.OnDropOutDone();
                        if ((bool)((UnityEngine.Object)particle))
                            GameMain.UnloadObject(((Component)particle).gameObject);
                    }), popDelay, popStay != 0 ? false : true);
            }));
        }
        else
        {
            mOwner.OnDropOutStart();
            mOwner.OnDropOutDone();
        }
    }

}
