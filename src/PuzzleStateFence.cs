/// <summary>
/// A fence layer whose Life counts the hits left. Pop does nothing while the owner has honey;
/// otherwise it forwards the pop to the scene state and subtracts popMethod.Damage from Life. While
/// Life is above 0, CanPopNode and CanDrop are false, but CanPop still accepts neighbour pops
/// through the owner's check and the listed pop types outright; other types fall to the owner's
/// Popable. IsDead needs Life to be exactly 0. With Life 1 and damage 2, Life becomes -1, so
/// CanDrop is true but IsDead stays false. The fence locks belts and always accepts neighbour pops.
/// </summary>
public class PuzzleStateFence : PuzzleState {
    public PuzzleStateFence(
        PuzzleNodeInstance node,
        PuzzleNodeInstance.NodeState s,
        int l) :
        base(node,
            s,
            l) {
    }

    public override void Pop(PuzzlePoppingMethod popMethod) {
        if (!Owner.HaveHoney()) {
            base.Pop(popMethod);
            Life -= popMethod.Damage;
        }
    }

    public override PuzzleNodeInstance.StateKey GenerateKey() {
        return new PuzzleNodeInstance.StateKey() {
            State = PuzzleNodeInstance.NodeState.Fence,
                Life = Life
        };
    }

    public override bool CanLockBelt() {
        return true;
    }

    public override bool CanPopNode() {
        return base.CanPopNode() && !(Life > 0);
    }

    public override bool CanPop(PuzzlePoppingMethod popMethod) {
        if (CanPopNode() || popMethod.NeighbourPopNode != null) {
            return base.CanPop(popMethod);
        }

        // While the fence stands, SelfPop, Chain, Item, PuzzleItem and Skill pops may all hit it.
        if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.SelfPop) {
            return true;
        } else if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Chain) {
            return true;
        } else if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item) {
            return true;
        } else if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem) {
            return true;
        } else if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Skill) {
            return true;
        } else {
            return base.CanPop(popMethod);
        }
    }

    public override bool IsDead() {
        return Life == 0;
    }

    public override bool CanDrop() {
        return Life <= 0;
    }

    public override bool OverrideNormalFlag() {
        return false;
    }

	public override bool CanPopByNeighbour(PuzzlePoppingMethod popMethod)
	{
		return true;
	}
}
