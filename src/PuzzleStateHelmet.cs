/// <summary>
/// A skill state whose hit points start at the damage of the skill's first act
/// (StartAct().Damage()). Each Pop goes through the base scene pop, then lowers mHp by
/// popMethod.Damage; Life is untouched. While mHp is above 0, item pops hit it, neighbour pops and
/// other types go to the owner's check. Neighbour pops count only while Hp &gt; 0 and the
/// neighbour, which must be a PuzzleNodeInstance, has the owner's Value. IsDead needs Hp to be
/// exactly 0, and the inherited OnNewTurn then kills the owner.
/// </summary>
public class PuzzleStateHelmet : PuzzleStateSkill {
    protected int mHp;

    public PuzzleStateHelmet(
        PuzzleNodeInstance node,
        PuzzleNodeInstance.NodeState s,
        int l,
        PuzzleSkill skill) :
        base(node,
            s,
            l,
            skill) {
        mHp = mSkill.StartAct().Damage();
    }

    public override void Pop(PuzzlePoppingMethod popMethod) {
        base.Pop(popMethod);
        mHp -= popMethod.Damage;
    }

    public override PuzzleNodeInstance.StateKey GenerateKey() {
        return new PuzzleNodeInstance.StateKey() {
            State = State,
            Life = Life
        };
    }

    public override bool CanPopNode() {
        return base.CanPopNode() && !(mHp > 0);
    }

    public override bool CanPop(PuzzlePoppingMethod popMethod) {
        if (CanPopNode() || popMethod.NeighbourPopNode != null) {
            return base.CanPop(popMethod);
        }

        // Unlike fence and honey, SelfPop and Chain pops cannot hit a standing helmet; Item pops can.
        if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.SelfPop) {
            return false;
        } else if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Chain) {
            return false;
        } else if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item) {
            return true;
        } else {
            return base.CanPop(popMethod);
        }
    }

	public override bool CanPopByNeighbour(PuzzlePoppingMethod popMethod)
	{
		return Hp > 0 && Owner.Value == (popMethod.NeighbourPopNode as PuzzleNodeInstance).Value;
	}

    public override bool OverrideNormalFlag() {
        return true;
    }

    public override bool IsDead() {
        return Hp == 0;
    }

    public int Hp {
        get {
            return mHp;
        }
    }
}
