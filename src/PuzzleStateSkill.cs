/// <summary>
/// A state tied to a PuzzleSkill that also acts as the skill's caster. GetTargets ignores its
/// argument and returns only the owner's block, or an empty list without an owner. Remaining is
/// RemainTurn + StartTurn − counter, or 9999 when RemainTurn is −1. With RemainTurn 2 and StartTurn
/// 1, the third OnNewTurn brings it to 0, IsDead turns true, and OnNewTurn kills the owner.
/// </summary>
public class PuzzleStateSkill : PuzzleState, PuzzleSkill.SkillCaster {
    protected PuzzleSkill mSkill;

    public PuzzleStateSkill(
        PuzzleNodeInstance node,
        PuzzleNodeInstance.NodeState s,
        int l,
        PuzzleSkill skill) :
        base(node,
            s,
            l) {
        mSkill = skill;
    }

    public System.Collections.Generic.List<PuzzleBlockInstance> GetTargets(GameDataSkillTarget target) {
        var result = new System.Collections.Generic.List<PuzzleBlockInstance>();
        if (Owner != null) {
            result.Add(Owner.StayingBlock);
        }

        return result;
    }

    public override PuzzleNodeInstance.StateKey GenerateKey() {
        return new PuzzleNodeInstance.StateKey() {
            State = State,
            Life = Life
        };
    }

    public override void OnNodePopped() {
        base.OnNodePopped();
    }

    public virtual int Remaining() {
        return mSkill.RemainTurn() != -1 ? mSkill.RemainTurn() + mSkill.StartTurn() - mCounter : 9999;
    }

	public override void OnNewTurn()
	{
		base.OnNewTurn();
		if (IsDead() && Owner != null) {
			Owner.Die();
		}
	}

	public override bool OverrideNormalFlag()
	{
		return false;
	}

	public override bool IsDead()
	{
		return Remaining() <= 0;
	}

	public PuzzleSkill Skill
	{
		get
		{
			return mSkill;
		}
	}
}
