/*
 * A jam layer on a jam-box node whose Life counts the hits left. Hits lower Life as honey does,
 * but a pop is ignored while any box in the same group still has honey. Until Life reaches 0 the
 * node cannot be popped directly or dropped.
 */
using UnityEngine;

public class PuzzleStateJam : PuzzleState {
	public PuzzleStateJam(
		PuzzleNodeInstance node,
		PuzzleNodeInstance.NodeState s,
		int l) :
		base(node, 
			s,
			l) {
	}

	public override void Pop(PuzzlePoppingMethod popMethod) {
		// Owner must be a PuzzleNodeJamBox whose GroupId is present in the scene's BoxDic.
		PuzzleNodeJamBox jamBox = Owner as PuzzleNodeJamBox;
		var group = Owner.StayingBlock.SceneInstance.BoxDic[jamBox.GroupId];
		// If any box in the group has honey, the whole pop is skipped, including the scene pop and
		// the damage. For a group of three where one box has honey, Life stays unchanged.
		for (
			int i = 0; 
			i < group.Count; 
			i++) {
			if (group[i].HaveHoney()) {
				return;
			}
		}
		base.Pop(popMethod);
		Life -= popMethod.Damage;
	}

	public override PuzzleNodeInstance.StateKey GenerateKey() {
		return new PuzzleNodeInstance.StateKey() {
			State = PuzzleNodeInstance.NodeState.Jam,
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

		// While Life is above zero, SelfPop, Chain, Item, PuzzleItem and Skill pops can all damage the
		// jam.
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
		// Dropping is allowed once Life is at or below 0, while IsDead needs Life to be exactly 0.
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
