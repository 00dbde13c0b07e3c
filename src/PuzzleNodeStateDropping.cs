/*
 * Moves a node down a queue of target blocks each frame, with constant acceleration up to a
 * maximum speed. Act claims the next queued block as soon as it is free and passable, leaving its
 * previous block or generator queue, then moves the node and dequeues each block once the node has
 * fallen to it. It stops short of any obstacle found by GetLastPositionInPath and takes over that
 * obstacle's speed. It also passes through telepots, and switches to Idle when the queue empties
 * or when the next block is locked or holds an idle node.
 */
using UnityEngine;
using PelviRio;

public class PuzzleNodeStateDropping : GamePuzzleNodeState
{

    public PuzzleNodeStateDropping(GamePuzzleNode node)
        : base(node)
    {
    }


    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Dropping;
    }


    public override void DoBeforeLeaving(IFSMHost host)
    {
        base.DoBeforeLeaving(host);
        // The next drop always starts from the configured start velocity rather than from the
        // speed reached here.
        mOwner.DroppingVelocity = GameMain.Instance.NodeStartVel;
    }


    /// <summary>
    /// Finds what this node would land on at target: the block itself when it is locked, or another
    /// node staying there. It returns Vector3.zero when there is neither, and callers treat that as
    /// no obstacle. vecToSync receives the speed to adopt on contact: -1 when the marker is not a
    /// node or is an idle node, otherwise that node's dropping speed.
    /// </summary>
    Vector3 GetLastPositionInPath(PuzzleBlock target, out float vecToSync)
    {
        Vector3 position = Vector3.zero;
        Transform marker = null;
        vecToSync = 0;
        GamePuzzleBlock sceneBlock = (target as PuzzleBlockInstance).SceneBlock;
        if (target.IsLocked())
        {
            marker = sceneBlock.transform;
        }
        else if (target.StayingNode != null && target.StayingNode != mOwner.NodeInstance)
            marker = target.StayingNode.SceneNode.transform;

        if (marker != null)
        {
            position = marker.position;
            float pivotHieght = ((RectTransform)marker).pivot.y;
            // A raised pivot means the marker's position is not its bottom edge, so the point is
            // lowered by pivot.y block heights in local space before being converted back to world
            // space.
            if (pivotHieght > 0)
            {
                position = marker.localPosition;
                position.y -= ((RectTransform)marker).pivot.y * GameMain.Instance.GetBlockSize().y;
                position = marker.TransformPoint(position);
            }
            if (marker.GetComponent<GamePuzzleNode>() != null)
            {
                PuzzleNodeInstance node = marker.GetComponent<GamePuzzleNode>().NodeInstance;
                if (node.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
                    vecToSync = -1;
                else
                    vecToSync = marker.GetComponent<GamePuzzleNode>().DroppingVelocity;
            }
            else
                vecToSync = -1;
        }

        return position;
    }

    public override void Act(IFSMHost host)
    {
        base.Act(host);
        float deltaY = 0;
        // Speed at the end of this frame; when the speed is already capped it stays at the current
        // speed.
        float realDroppingV = mOwner.DroppingVelocity;
        if (mOwner.DroppingVelocity >= GameMain.Instance.NodeDropMaxVel)
        {
            mOwner.DroppingVelocity = GameMain.Instance.NodeDropMaxVel;
            deltaY = mOwner.DroppingVelocity * Time.deltaTime;
        }
        else
        {
            realDroppingV = mOwner.DroppingVelocity + Time.deltaTime * GameMain.Instance.NodeDropAcc;
            if (realDroppingV <= GameMain.Instance.NodeDropMaxVel)
            {
                // Uniformly accelerated distance v·t + a·t²/2. For v = 2, a = 10 and a 0.1 s frame
                // this is 0.2 + 0.05 = 0.25.
                deltaY = mOwner.DroppingVelocity * Time.deltaTime + GameMain.Instance.NodeDropAcc * Time.deltaTime * Time.deltaTime * 0.5f;

            }
            else
            {
                // The cap is reached partway through the frame, so the frame is split into the
                // time needed to reach the cap and the remaining time, and the distance for each
                // part is added.
                float timeForAccles = (GameMain.Instance.NodeDropMaxVel - mOwner.DroppingVelocity) / GameMain.Instance.NodeDropAcc;
                float timeForConst = Time.deltaTime - timeForAccles;
                float deltaY1 = mOwner.DroppingVelocity * timeForAccles + GameMain.Instance.NodeDropAcc * timeForAccles * timeForAccles * 0.5f;
                float deltaY2 = mOwner.DroppingVelocity * timeForConst;
                deltaY = deltaY1 + deltaY2;
            }
        }


        Vector3 deltaPos = new Vector3(0, -deltaY, 0);
        // The fall runs along the node's local down axis, converted to a world-space offset.
        deltaPos = mOwner.transform.TransformVector(deltaPos);
        Vector3 newPos = mOwner.transform.position + deltaPos;
        //In case it just swapped into a telepot,but this node is still notified. Then stay on next node for once.
        if (mOwner.NodeInstance.StayingBlock != null)
        {
            if (mOwner.NodeInstance.StayingBlock.CanGenerateNewNode || mOwner.NodeInstance.StayingBlock.StayingNode is PuzzleNodeGenerator)
            {
                // A node still waiting in a generating block's queue does not move until it
                // reaches the head, so nodes leave the top in queue order.
                if (mOwner.NodeInstance.StayingBlock.GeneratedQueue.Count > 0 && mOwner.NodeInstance.StayingBlock.GeneratedQueue.Peek() != mOwner.NodeInstance)
                {
                    return;
                }
            }
        }
        PuzzleBlockInstance targetToArrive = null;
        // The loop can claim and pass several blocks in one frame. It ends when the queue empties,
        // when a block cannot be entered, or when the node has not yet reached the current target.
        while (mOwner.NodeInstance.DroppingTargets.Count > 0)
        {
            targetToArrive = mOwner.NodeInstance.DroppingTargets.Peek();
            bool started = false;
            if (targetToArrive.StayingNode != mOwner.NodeInstance)
            {
                // A target is claimed before the node reaches it. The node leaves its old block,
                // or the generator queue (whose head must be this node), and stays on the target,
                // so other nodes see the target as occupied.
                if (targetToArrive.CanPassBlock(mOwner.NodeInstance, PuzzleScene.PuzzleDir.None))
                {
                    if (targetToArrive.StayingNode == null)
                    {
                        if (mOwner.NodeInstance.StayingBlock != null)
                        {
                            if (mOwner.NodeInstance.StayingBlock.GeneratedQueue.Count > 0)
                            {
                                GameDebug.Assert(mOwner.NodeInstance.StayingBlock.GeneratedQueue.Peek() == mOwner.NodeInstance, "Wrong node dropped from top!!!");
                                mOwner.NodeInstance.StayingBlock.GeneratedQueue.Dequeue();
                                mOwner.NodeInstance.StayingBlock = null;
                            }
                            else
                            {
                                mOwner.NodeInstance.StayingBlock.Leave(mOwner.NodeInstance);
                            }
                        }
                        targetToArrive.Stay(mOwner.NodeInstance);
                    }
                    else
                        started = true;
                }
                else
                    started = true;
            }
            // If the target is occupied by another node or cannot be passed, movement stops for
            // this frame, and the node copies the occupant's speed so it falls in step with it.
            if (started)
            {
                PuzzleNodeInstance node = targetToArrive.StayingNode;
                if (node != null)
                    mOwner.DroppingVelocity = node.SceneNode.DroppingVelocity;
                targetToArrive = null;
                break;
            }

            float predictV = 0;
            bool shouldKeepV = true;
            predictV = 0;
            Vector3 gotoPos = GetLastPositionInPath(targetToArrive, out predictV);
            if (targetToArrive != null)
            {
                if (!gotoPos.Equals(Vector3.zero))
                {
                    // The obstacle's position plus one block height is where this node must stop.
                    // If this step would pass that point, the node is clamped there and adopts the
                    // obstacle's speed instead of its own.
                    Vector3 localGotoPos = mOwner.transform.parent.InverseTransformPoint(gotoPos);
                    localGotoPos.y += GameMain.Instance.GetBlockSize().y;
                    Vector3 localNewPos = mOwner.transform.parent.InverseTransformPoint(newPos);
                    if (localNewPos.y < localGotoPos.y)
                    {
                        Vector3 tempPos = mOwner.transform.parent.TransformPoint(localGotoPos);
                        newPos.y = tempPos.y;
                        shouldKeepV = false;
                        mOwner.DroppingVelocity = predictV;
                    }
                }
                if (shouldKeepV)
                {
                    // With no clamp, the accelerated speed computed above is kept.
                    mOwner.DroppingVelocity = realDroppingV;
                }

                Vector3 thisTargetPos = targetToArrive.SceneBlock.transform.position;
                // Reaching or passing the target's height completes that block.
                if (newPos.y <= thisTargetPos.y)
                {
                    mOwner.NodeInstance.DroppingTargets.Dequeue();

                    // On the last target the node lands, becomes Idle, dithers and plays the
                    // landing sound; the loop then ends because the queue is empty.
                    if (mOwner.NodeInstance.DroppingTargets.Count == 0)
                    {
                        //Fitting position
                        mOwner.transform.position = mOwner.NodeInstance.StayingBlock.SceneBlock.transform.position
                            + mOwner.transform.parent.TransformVector(mOwner.GetStayingOffset());
                        mFSM.PerformTransition(mFSM.GetTransition((int)GamePuzzleNodeFSM.StateUniqueId.Idle));
                        mOwner.DoDither();
                        GameMain.Instance.PlayLandSFX();
                        targetToArrive = null;
                    }
                    else
                    {
                        PuzzleBlockInstance nextTarget = mOwner.NodeInstance.DroppingTargets.Peek();
                        // The next target is told that the node is going through it, with true for
                        // an Out telepot and false for an In telepot.
                        if (nextTarget.SceneBlock.TelepotState == GamePuzzleBlock.Telepot.Out)
                            nextTarget.SceneBlock.OnGoThroughTelepot(true);
                        else if (nextTarget.SceneBlock.TelepotState == GamePuzzleBlock.Telepot.In)
                            nextTarget.SceneBlock.OnGoThroughTelepot(false);

                        //Target block exit from down tele
                        if (targetToArrive.SceneBlock.TelepotState == GamePuzzleBlock.Telepot.Out)
                        {
                            // For an Out telepot the node is moved to the block reached by this
                            // chain: the coordinate neighbour above, then its logic neighbour
                            // below, then that block's coordinate neighbour above. It falls on
                            // from there at the speed of any obstacle on that path, and the loop
                            // continues with the next queued target.
                            PuzzleBlock nextBlock = targetToArrive.GetCoordNeighbour(PuzzleScene.PuzzleDir.Up);
                            nextBlock = nextBlock.GetLogicNeighbour(PuzzleScene.PuzzleDir.Down);
                            nextBlock = nextBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Up);
                            mOwner.transform.position = nextBlock.SceneBlock.transform.position;
                            Vector3 nextGoto = GetLastPositionInPath(nextBlock, out predictV);
                            if (!nextGoto.Equals(Vector3.zero))
                            {
                                mOwner.DroppingVelocity = predictV;
                            }
                            newPos = mOwner.transform.position;
                            targetToArrive = null;
                        }
                        //Can't pass break
                        else if (!nextTarget.CanPassBlock(mOwner.NodeInstance, PuzzleScene.PuzzleDir.None))
                        {
                            // The next block cannot be entered, so the node waits on the block it
                            // just reached. It turns Idle only when that next block is locked or
                            // holds an idle node; otherwise it stays in Dropping and tries again
                            // next frame.
                            mOwner.transform.position = targetToArrive.SceneBlock.transform.position;
                            if (nextTarget.IsLocked() || (nextTarget.StayingNode != null && nextTarget.StayingNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle)))
                            {
                                mFSM.PerformTransition(mFSM.GetTransition((int)GamePuzzleNodeFSM.StateUniqueId.Idle));
                                mOwner.DoDither();
                            }
                            targetToArrive = null;
                            break;
                        }
                    }
                }
                else break;
            }
        }
        // The node is only ever moved downward, so a clamp point above its current position never
        // lifts it.
        if (targetToArrive != null)
        {
            if (newPos.y < mOwner.transform.position.y)
                mOwner.transform.position = newPos;
        }
    }
}
