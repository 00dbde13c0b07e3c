/*
 * A node that fills one cell of a larger multi-cell node (mOwner), identified by subNodeIndex.
 * While it has an owner and no honey, it passes state, occupancy, effective node, hit point and
 * popping to the owner through CanPopFromSubNode and PopFromSubNode. In that case dropping,
 * locking, idling, item generation, chaining and popping neighbours are turned off. Once honey
 * covers it, or after RemoveOwner, every override falls back to ordinary node behaviour. The base
 * constructor gets null sub-blocks because the owner holds the layout.
 */
using UnityEngine;

public class PuzzleSubNode : PuzzleNodeInstance {
    private PuzzleNode mOwner;
    private int subNodeIndex;

    public PuzzleSubNode(
        NodeKey key,
        PuzzleBlock block,
        PuzzleNode owner,
        int index) :
        base(key,
            block, null) {
        mOwner = owner;
        subNodeIndex = index;
    }

    /// <summary>
    /// Stays true until RemoveOwner clears the owner.
    /// </summary>
    public override bool HaveSubOwner() {
        return !(mOwner == null);
    }

	public void RemoveOwner()
	{
		// After this call, every override below uses the base node's behaviour.
		mOwner = null;
	}

    public override bool CanDrop() {
        return (mOwner == null || HaveHoney()) && base.CanDrop();
    }

    public override void Lock() {
        if (mOwner == null || HaveHoney()) {
            base.Lock();
        }
    }

    public override void DoIdle() {
        if (mOwner == null || HaveHoney()) {
            base.DoIdle();
        }
    }

    public override bool IsInState(GamePuzzleNodeFSM.StateUniqueId id) {
        if (mOwner == null || HaveHoney()) {
            return base.IsInState(id);
        }

        // An owned cell without honey reports the owner's FSM state, so all cells of one owner
        // share a state.
        return mOwner.IsInState(id);
    }

    public override void UnLock() {
        if (mOwner == null || HaveHoney()) {
            base.UnLock();
        }
    }

    public override bool CanPoppedByNeighbour(PuzzlePoppingMethod popMethod) {
        if (mOwner == null || HaveHoney()) {
            return base.CanPoppedByNeighbour(popMethod);
        }

        // When owned and without honey, this uses the node's own Popable instead of the base
        // neighbour rule.
        return Popable(popMethod);
    }

    public override void Pop(PuzzlePoppingMethod popMethod) {
        if (mOwner == null) {
            base.Pop(popMethod);
            return;
        }

        // With honey, the pop strips this cell's honey through the base path and toggles the
        // owner's pop flag. Without honey, the hit goes to the owner for this index, but only if
        // the owner accepts it.
        if (HaveHoney()) {
            base.Pop(popMethod);
            mOwner.TogglePopFlag();
        } else {
            if (mOwner.CanPopFromSubNode(popMethod, subNodeIndex)) {
                mOwner.PopFromSubNode(popMethod, subNodeIndex);
            }
        }
    }

    protected override void DoPop(PuzzlePoppingMethod method) {
        if (mOwner == null || HaveHoney()) {
            base.DoPop(method);
        }
    }

    public override bool CanGenerateItem() {
        return (mOwner == null || HaveHoney()) && base.CanGenerateItem();
    }

    public override bool ContinuousTo(PuzzleNodeInstance node) {
        return (mOwner == null || HaveHoney()) && base.ContinuousTo(node);
    }

    public override void Die() {
        if (mOwner == null || HaveHoney()) {
            base.Die();
        } else {
            // An owned cell without honey only leaves its block instead of running the full death.
            QuitBlock();
        }
    }

	public override bool CanPopNeighbour(PuzzlePoppingMethod popMethod)
	{
		return (mOwner == null || HaveHoney()) && base.CanPopNeighbour(popMethod);
	}

    public override bool CanPop(PuzzlePoppingMethod popMethod) {
        if (mOwner == null || HaveHoney()) {
            return base.CanPop(popMethod);
        }

        // An owned cell can be popped only after the owner has cleared all honey and accepts a pop
        // from this index.
        return (mOwner.HaveClearedAllHoney() && mOwner.CanPopFromSubNode(popMethod, subNodeIndex));
    }

    public override bool CanBePopped() {
        return (mOwner == null || HaveHoney()) && base.CanBePopped();
    }

    public override bool IsOccupiedNode(int index = 0) {
        if (mOwner == null || HaveHoney()) {
            return base.IsOccupiedNode(index);
        }

        // The index argument is ignored here; the owner is asked about this cell's own
        // subNodeIndex.
        return mOwner.IsOccupiedNode(subNodeIndex);
    }

    public override PuzzleNode GetEffectiveNode() {
        if (mOwner == null || HaveHoney()) {
            return base.GetEffectiveNode();
        }

        return mOwner.GetEffectiveNode();
    }

    public override Vector3 GetPuzzleItemHitPoint() {
        if (mOwner == null || HaveHoney()) {
            return base.GetPuzzleItemHitPoint();
        }

        // Item hits on an owned cell aim at the owner's hit point, so every cell directs items to
        // one spot.
        return (mOwner as PuzzleNodeInstance).GetPuzzleItemHitPoint();
    }
}
