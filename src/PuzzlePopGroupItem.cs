/*
 * A pattern group fired by an item node, stepping by the item's DelayByBlock. CanPop passes at
 * once when the trigger's AutoPopDelay is exactly 0; otherwise it waits until every other node is
 * idle. When CanPop fails, Pop does not pop the group.
 */
using UnityEngine;

public class PuzzlePopGroupItem : PuzzlePopGroupPattern
{
	public PuzzlePopGroupItem(PuzzleNodeInstance trigger, PuzzlePatternGroup.Pattern pat, int[] offset, int[] range) : base(trigger, pat, offset, range)
	{
		mStepDelay = (mTrigger.SceneNode as GamePuzzleNodeItem).DelayByBlock;
	}

	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = mTrigger.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.Item);
		poppingMethod.PoppingGroup = this;
		return poppingMethod;
	}

	public override bool CanPop()
	{
		if (mTrigger != null && mTrigger.AutoPopDelay.Equals(0f))
		{
			return true;
		}

		foreach (var node in PopList)
		{
			if (node != mTrigger && !node.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
			{
				return false;
			}
		}
		return true;
	}

	public override void Pop(bool delay = true)
	{
		if (CanPop())
		{
			base.Pop(delay);
		}
		else if (Trigger.AutoPopDelay == 0f)
		{
			Trigger.SceneNode.SetAutoPop(0.001f);
		}
	}
}
