/*
 * Base for scene states. It keeps the owning scene and reaches the FSM through it. By default,
 * Reason moves the FSM to Idle as soon as all blocks are idle.
 */
using PelviRio;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public abstract class PuzzleSceneState : FSMState
{
	protected PuzzleSceneInstance mOwner;

	protected PuzzleSceneFSM mFSM
	{
		get { return mOwner.FSM; }
	}

	public PuzzleSceneState(PuzzleSceneInstance scene)
	{
		mOwner = scene;
	}

	public override void DoBeforeEntering(IFSMHost host)
	{
		base.DoBeforeEntering(host);
	}

	public override void DoBeforeLeaving(IFSMHost host)
	{
		base.DoBeforeLeaving(host);
	}

	public override void Reason(IFSMHost host)
	{
		if (mOwner.GameFrameInfo.AllBlocksIdle)
		{
			mFSM.PerformTransition(mFSM.GetTransition(((int) PuzzleSceneFSM.StateUniqueId.Idle)), null);
		}
	}
}
