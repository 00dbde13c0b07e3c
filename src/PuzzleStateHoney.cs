/*
 * A honey layer whose Life counts the hits left. Every pop is forwarded to the scene state and
 * lowers Life by the pop's damage. Until Life reaches 0 the node cannot be popped directly or
 * dropped, yet CanPop still lets hits through so the honey can be worn down.
 */
using UnityEngine;

public class PuzzleStateHoney : PuzzleState {
	public PuzzleStateHoney(
		PuzzleNodeInstance node,
		PuzzleNodeInstance.NodeState s,
		int l) :
		base(node, 
			s,
			l) {
	}

	public override void Pop(PuzzlePoppingMethod popMethod) {
		base.Pop(popMethod);
		// Unlike the fence, honey takes damage without any owner condition: with Life 2 and damage
		// 1, two pops reach 0, which makes IsDead and CanPopNode true.
		Life -= popMethod.Damage;
	}

	public override PuzzleNodeInstance.StateKey GenerateKey() {
		return new PuzzleNodeInstance.StateKey() {
			State = PuzzleNodeInstance.NodeState.Honey,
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
		// Once Life is at or below 0, or the pop comes from a neighbour, the owner's Popable
		// decides.
		if (CanPopNode() || popMethod.NeighbourPopNode != null) {
			return base.CanPop(popMethod);
		}

		// While the honey stands, SelfPop, Chain, Item, PuzzleItem and Skill pops can all strip it.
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

	public override bool IsDead()
	{
		return Life == 0;
	}

	public override bool CanDrop()
	{
		return Life <= 0;
	}

	public override bool OverrideNormalFlag()
	{
		return false;
	}

	public override bool CanPopByNeighbour(PuzzlePoppingMethod popMethod)
	{
		return true;
	}
}
