/*
 * Merged item subclass that leaves its node value as built and can never drop.
 */
using System.Collections.Generic;

public class PuzzleItemMergedAll : PuzzleItemMerged
{
	public PuzzleItemMergedAll (NodeKey key, ItemKey iKey, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, iKey, block, subBlocks)
	{
	}

	public override bool CanDrop ()
	{
		return false;
	}
}
