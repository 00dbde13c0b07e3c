/*
 * Runs while blocks are moving. Reason counts consecutive frames in which every block is idle. The
 * first such frame calls OnPuzzleEnd and the second picks the next state. Any busy frame restarts
 * the count.
 */
using DG.Tweening;
using PelviRio;
using UnityEngine;

public class PuzzleSceneStatePuzzling : PuzzleSceneState
{
	private int mIdleTurnCounter;

	public PuzzleSceneStatePuzzling(PuzzleSceneInstance scene) : base(scene)
	{
	}

	public override int GetUniqueId()
	{
		return (int) PuzzleSceneFSM.StateUniqueId.Puzzling;
	}

	public override void DoBeforeEntering(IFSMHost host)
	{
		base.DoBeforeEntering(host);
		mIdleTurnCounter = 0;
	}

	public override void Reason(IFSMHost host)
	{
		// Two idle frames in a row are needed, so one still frame between moves does not end the
		// puzzle phase.
		mIdleTurnCounter = mOwner.GameFrameInfo.AllBlocksIdle ? mIdleTurnCounter + 1 : 0;
		if (mIdleTurnCounter == 1)
		{
			mOwner.OnPuzzleEnd();
		}
		else if (mIdleTurnCounter == 2)
		{
			if (GameMain.Instance.State == GameMain.GameState.Running)
			{
				mOwner.TryEndGame(true);
			}

			// TryEndGame above may have switched the game to Ending; then the click is cleared and
			// the state returns to Idle.
			if (GameMain.Instance.State == GameMain.GameState.Ending)
			{
				mOwner.PlayerClicked = PuzzleSceneInstance.PlayerClickType.None;
				mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.Idle), null);
				return;
			}
			
			if (mOwner.PlayerClicked != PuzzleSceneInstance.PlayerClickType.None)
			{
				GameMain.Instance.PlayerAdmire.Play(null, UIPlayerAdmire.GetAdmire(mOwner));
			}

			mOwner.GamePuzzleInfo.Reset();

			// Read before the field is cleared below.
			bool playerClick = mOwner.PlayerClicked == PuzzleSceneInstance.PlayerClickType.Puzzle;
			mOwner.PlayerClicked = PuzzleSceneInstance.PlayerClickType.None;

			// A player puzzle click ends the turn. Otherwise the scene triggers are checked.
			if (playerClick)
			{
				mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.EndTurn), null);
			}
			else
			{
				// Priority order is belt, laser, mole, then start turn. Only one is taken per pass
				// and its flag is cleared, so the others wait for a later pass.
				if (mOwner.BeltTrigger)
				{
					mOwner.BeltTrigger = false;
					mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.Belting), null);
				}
				else if (mOwner.LaserTrigger)
				{
					mOwner.LaserTrigger = false;
					mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.Laser), null);
				}
				else if (mOwner.MoleTrigger)
				{
					mOwner.MoleTrigger = false;
					mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.MoleShow), null);
				}
				else if (mOwner.StartTurnTrigger)
				{
					mOwner.StartTurnTrigger = false;
					mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.StartTurn), null);
				}
				else
				{
					mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.Idle), null);
				}
			}
		}
	}
}
