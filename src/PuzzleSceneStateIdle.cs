/*
 * Waits for player input. Reason moves to Puzzling once any block is not idle. While the game
 * runs, it asks the scene whether moves remain: a resettable board goes to ResetPuzzle and a dead
 * board ends the game. Act checks for the end of the game each frame. After 5 s of idling, if the
 * player can click, it flashes a random potential click group gray as a hint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelviRio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleSceneStateIdle : PuzzleSceneState
{
	protected float mPlayIdleCounter;
	private PuzzleSceneInstance.PanNodeState mPanState;
	protected PuzzleIndicate mIndicateNode;
	protected float mPlayIdleTime = 5f;

	List<Tween> mIdleIndicates = new List<Tween>();
	protected int mRandomGroupIdx = -1;

	public PuzzleSceneStateIdle(PuzzleSceneInstance scene) : base(scene)
	{
	}

	public override int GetUniqueId()
	{
		return (int) PuzzleSceneFSM.StateUniqueId.Idle;
	}

	public override void DoBeforeEntering(IFSMHost host)
	{
		base.DoBeforeEntering(host);
		// mPanState is reset on entry and exit, so the board check runs on the first running frame
		// of each visit and repeats only while the result stays None.
		mPanState = PuzzleSceneInstance.PanNodeState.None;
		mOwner.GamePuzzleInfo.Reset();
		GameTutorialMain.Instance.CheckIsDeleyDone(5);
	}

	public override void DoBeforeLeaving(IFSMHost host)
	{
		base.DoBeforeLeaving(host);
		mPanState = PuzzleSceneInstance.PanNodeState.None;
		foreach (var tween in mIdleIndicates)
		{
			// Kill(true) completes each tween before killing it. An even yoyo count ends on the
			// start color, so hinted nodes are not left gray.
			tween.Kill(true);
		}
		mPlayIdleCounter = 0;
		mRandomGroupIdx = -1;
	}

	public override void Reason(IFSMHost host)
	{
		if (!mOwner.GameFrameInfo.AllBlocksIdle)
		{
			mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.Puzzling), null);
			return;
		}
		if (mPanState == PuzzleSceneInstance.PanNodeState.None && GameMain.Instance.State == GameMain.GameState.Running)
		{
			mPanState = mOwner.CheckPanNodeState(false);
			if (mPanState == PuzzleSceneInstance.PanNodeState.Resetable)
			{
				mFSM.PerformTransition(mFSM.GetTransition((int) PuzzleSceneFSM.StateUniqueId.ResetPuzzle), null);
			}
			else if (mPanState == PuzzleSceneInstance.PanNodeState.Dead && GameMain.Instance.State == GameMain.GameState.Running)
			{
				GameMain.Instance.EndGame();
			}
		}
	}

	public override void Act(IFSMHost host)
	{
		if (GameMain.Instance.State == GameMain.GameState.Running)
		{
			mOwner.TryEndGame(false);
		}
		
		mPlayIdleCounter += Time.deltaTime;
		// The counter resets with each hint, so the hint repeats every 5 s while idle.
		if (mPlayIdleCounter > mPlayIdleTime && GameMain.Instance.CanPlayerClick())
		{
			mPlayIdleCounter = 0;
			if (mOwner.PotentialClickGroup.Count > 0)
			{

				mRandomGroupIdx = UnityEngine.Random.Range(0, mOwner.PotentialClickGroup.Count);
				var popList = mOwner.PotentialClickGroup[mRandomGroupIdx].PopList;
				for (int i = 0; i < popList.Count; i++)
				{
					Transform nodeTransform = popList[i].SceneNode.transform;
					// Four yoyo loops of 0.4 s each take 1.6 s and fade to gray and back twice.
					mIdleIndicates.Add(nodeTransform.GetComponent<Image>().DOColor(Color.gray, 0.4f).SetLoops(4, LoopType.Yoyo));
				}
			}
		}
	}
}
