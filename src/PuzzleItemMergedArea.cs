/*
 * Merged item that sets its node value to None on construction and can never drop.
 */
using System.Collections.Generic;

public class PuzzleItemMergedArea : PuzzleItemMerged
{
	public PuzzleItemMergedArea (NodeKey key, ItemKey iKey, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, iKey, block, subBlocks)
	{
		Value = NodeValue.None;
	}

	public override bool CanDrop ()
	{
		return false;
	}
}
