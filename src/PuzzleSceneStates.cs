/*
 * Concrete states of the puzzle scene's state machine, each a PuzzleSceneState bound to a
 * PuzzleSceneInstance reached through mOwner. Each state reports a fixed id from GetUniqueId.
 * DoBeforeEntering runs entry work on the owner or on GameMain, such as shuffling, expanding,
 * belting, laser, mole and elephant updates, or starting and ending a turn. Reason requests the
 * next transition by numeric key through mFSM.GetTransition. Most states leave on their first
 * Reason call, GameStart waits for idle blocks, and EndTurn leaves from inside its entry hook.
 */
using UnityEngine;
using PelviRio;

public class PuzzleSceneStateResetPuzzle : PuzzleSceneState
{
	public PuzzleSceneStateResetPuzzle(PuzzleSceneInstance scene) : base(scene)
	{
	}

	public override int GetUniqueId()
	{
		return 1003;
	}

	public override void DoBeforeEntering(IFSMHost host)
	{
		base.DoBeforeEntering(host);

		GameMain.Instance.ShowShuffle();
	}
}

public class PuzzleSceneStateExpanding : PuzzleSceneState
{
	public PuzzleSceneStateExpanding(PuzzleSceneInstance scene) : base(scene)
	{
	}
	
	public override int GetUniqueId()
	{
		return 1004;
	}
	
	public override void DoBeforeEntering(IFSMHost host)
	{
		base.DoBeforeEntering(host);
		
		// UpdateExpanding runs only when the turn info reports expansion for the current blocks;
		// otherwise entry does nothing beyond the base hook.
		if (mOwner.GameTurnInfo.CheckExpanding(mOwner.PuzzleBlocks))
		{
			mOwner.UpdateExpanding();
		}
	}
	
	public override void Reason(IFSMHost host)
	{
		// Leaves unconditionally on the first Reason call, so the state lasts a single reasoning
		// pass after entry.
		mFSM.PerformTransition(mFSM.GetTransition(1007), null);
	}
}

public class PuzzleSceneStateBelting : PuzzleSceneState
{
	public PuzzleSceneStateBelting(PuzzleSceneInstance scene) : base(scene)
	{
	}

	public override int GetUniqueId()
	{
		return 1005;
	}

	public override void DoBeforeEntering(IFSMHost host)
	{
		mOwner.UpdateBelting();
	}

	public override void Reason(IFSMHost host)
	{
		mFSM.PerformTransition(mFSM.GetTransition(1007), null);
	}
}

public class PuzzleSceneStateGameStart : PuzzleSceneState
{
	public PuzzleSceneStateGameStart(PuzzleSceneInstance scene) : base(scene)
	{
	}
	
	public override int GetUniqueId()
	{
		return 1002;
	}

	public override void Reason(IFSMHost host)
	{
		// Reason keeps the machine here until the frame info reports every block idle.
		if (mOwner.GameFrameInfo.AllBlocksIdle)
		{
			mFSM.PerformTransition(mFSM.GetTransition(1001), null);
		}
	}
}

public class PuzzleSceneStateStartTurn : PuzzleSceneState
{
	public PuzzleSceneStateStartTurn(PuzzleSceneInstance scene) : base(scene)
	{
	}
	
	public override int GetUniqueId()
	{
		return 1008;
	}
	
	public override void DoBeforeEntering(IFSMHost host)
	{
		base.DoBeforeEntering(host);

		GameTutorialMain.Instance.CheckIsDeleyDone(GameTutorialMain.DeleyType.StartTurn);

		// The turn info is reset before the round counter rises and UpdateNewTurn runs.
		mOwner.GameTurnInfo.Reset();
		GameMain.Instance.Level.PlayerRoundCounter++;
		mOwner.UpdateNewTurn();
	}
}

public class PuzzleSceneStateEndTurn : PuzzleSceneState
{
	public PuzzleSceneStateEndTurn(PuzzleSceneInstance scene) : base(scene)
	{
	}
	
	public override int GetUniqueId()
	{
		return 1009;
	}
	
	/// <summary>
	/// Left empty because this state performs its transition in DoBeforeEntering.
	/// </summary>
	public override void Reason(IFSMHost host)
	{
	}
	
	public override void DoBeforeEntering(IFSMHost host)
	{
		base.DoBeforeEntering(host);
		
		mOwner.ResetTriggers();
		mOwner.OnEndTurn();
		
		// The transition fires inside the entry hook, right after triggers are reset and
		// end-of-turn handling runs.
		mFSM.PerformTransition(mFSM.GetTransition(1004), null);
	}
}

public class PuzzleSceneStateLaser : PuzzleSceneState
{
	public PuzzleSceneStateLaser(PuzzleSceneInstance scene) : base(scene)
	{
	}

	public override int GetUniqueId()
	{
		return 1006;
	}

	public override void DoBeforeEntering(IFSMHost host)
	{
		mOwner.UpdateLaser();
	}

	public override void Reason(IFSMHost host)
	{
		mFSM.PerformTransition(mFSM.GetTransition(1007), null);
	}
}

public class PuzzleSceneStateMoleShow : PuzzleSceneState
{
	public PuzzleSceneStateMoleShow(PuzzleSceneInstance scene) : base(scene)
	{
	}
	
	public override int GetUniqueId()
	{
		return 1010;
	}
	
	public override void DoBeforeEntering(IFSMHost host)
	{
		mOwner.UpdateMole();
		mOwner.UpdateElephant();
	}
	
	public override void Reason(IFSMHost host)
	{
		mFSM.PerformTransition(mFSM.GetTransition(1007), null);
	}
}

public class PuzzleSceneStateLocked : PuzzleSceneState
{
	public PuzzleSceneStateLocked(PuzzleSceneInstance scene) : base(scene)
	{
	}
	
	/// <summary>
	/// Only the id is supplied here; entry and reasoning behaviour come from the base class.
	/// </summary>
	public override int GetUniqueId()
	{
		return 1011;
	}
}
