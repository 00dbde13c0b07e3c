/*
 * A countdown state that ends the game through GameMain when its turn count reaches Life.
 */
using UnityEngine;

public class PuzzleStateBomb : PuzzleState {
	public PuzzleStateBomb(
		PuzzleNodeInstance node,
		PuzzleNodeInstance.NodeState s,
		int l) :
		base(node, 
			s,
			l) {
	}

	public override void OnNewTurn() {
		base.OnNewTurn();
		// With Life 3, the third OnNewTurn makes mCounter 3 and ends the game. Life 0 never
		// triggers.
		if (Life != 0 && mCounter == Life) {
			PlayState();
		}
	}

	public override PuzzleNodeInstance.StateKey GenerateKey() {
		return new PuzzleNodeInstance.StateKey() {
			State = State,
			Life = Life
		};
	}

	public override void PlayState() {
		base.PlayState();
		GameMain.Instance.EndGame();
	}

	public override bool OverrideNormalFlag() {
		return false;
	}
}
