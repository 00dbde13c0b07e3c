/*
 * A state that marks its node as a combo node and does not override the normal flag. Its key
 * records only the state kind and Life.
 */
using UnityEngine;

public class PuzzleStateAutoChain : PuzzleState {
	public PuzzleStateAutoChain(
		PuzzleNodeInstance node,
		PuzzleNodeInstance.NodeState s,
		int l) :
		base(node, 
			s,
			l) {
	}

	public override PuzzleNodeInstance.StateKey GenerateKey() {
		return new PuzzleNodeInstance.StateKey() {
			State = State,
			Life = Life
		};
	}

	public override bool IsComboNode() {
		return true;
	}

	public override bool OverrideNormalFlag() {
		return false;
	}
}
