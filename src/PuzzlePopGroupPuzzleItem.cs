/*
 * A pattern group with a fixed 0.05 s per ring. Its popping method is built directly from the
 * trigger's value, node type Item and kind PuzzleItem, and CanPop always passes.
 */
using UnityEngine;

public class PuzzlePopGroupPuzzleItem : PuzzlePopGroupPattern
{
	public PuzzlePopGroupPuzzleItem(PuzzleNodeInstance trigger, PuzzlePatternGroup.Pattern pat, int[] offset, int[] range) : base(trigger, pat, offset, range)
	{
		mStepDelay = 0.05f;
	}

	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = new PuzzlePoppingMethod(1, Trigger.Value, PuzzleNodeInstance.NodeType.Item, PuzzlePoppingMethod.ElimitateType.PuzzleItem);
		poppingMethod.PoppingGroup = this;
		return poppingMethod;
	}

	public override bool CanPop()
	{
		return true;
	}
}
