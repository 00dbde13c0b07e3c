/*
 * Pops only the trigger node. The constructor stores the effect flag and popping type before
 * building the method, so the method picks them up. It also records whether the trigger could be
 * popped at that moment. Score counts only in that case and never for item triggers, which also
 * skip base PostPop.
 */
using PelviRio;
using UnityEngine;

public class PuzzlePopGroupSelf : PuzzlePopGroup
{
	bool mAddScore;
	bool mPoppingEffOn = true;
	private PuzzlePoppingMethod.ElimitateType mOverridePoppingType = PuzzlePoppingMethod.ElimitateType.SelfPop;

	public PuzzlePopGroupSelf(PuzzleNodeInstance trigger, bool popEff, PuzzlePoppingMethod.ElimitateType poppingType = PuzzlePoppingMethod.ElimitateType.SelfPop) : base(trigger)
	{
		mPoppingEffOn = popEff;
		mOverridePoppingType = poppingType;
		Setup();
		mPoppingMethod = CreatePoppingMethod();
		// Captured once at construction; GetPopScore reads this value rather than rechecking.
		mAddScore = trigger.CanBePopped();
	}

	protected override void Setup()
	{
		AddNodeToList(mTriggerBlock, mPopList);
	}

	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = mTrigger.CreatePoppingMethod(mOverridePoppingType);
		poppingMethod.PoppingGroup = this;
		poppingMethod.DoPoppingEff = mPoppingEffOn;
		return poppingMethod;
	}

	public override bool CanPop()
	{
		return true;
	}

	public override int GetPopScore()
	{
		if (Trigger.Type == PuzzleNodeInstance.NodeType.Item)
		{
			return 0;
		}

		return mAddScore ? base.GetPopScore() : 0;
	}

	protected override void PostPop()
	{
		if (Trigger.Type == PuzzleNodeInstance.NodeType.Item)
		{
			return;
		}
			
		base.PostPop();
	}
}
