/*
 * A skill state that behaves like its parent except that neighbour pops never affect it.
 */
using UnityEngine;

public class PuzzleStateWaterGun : PuzzleStateSkill {
	public PuzzleStateWaterGun(
		PuzzleNodeInstance node,
		PuzzleNodeInstance.NodeState s,
		int l,
		PuzzleSkill skill) :
		base(node, 
			s,
			l,
			skill) {
	}

	public override bool CanPopByNeighbour(PuzzlePoppingMethod popMethod) {
		return false;
	}
}
