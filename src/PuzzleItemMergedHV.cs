using System.Collections.Generic;

/// <summary>
/// Merged item that clears its node value to None and can never drop.
/// </summary>
public class PuzzleItemMergedHV : PuzzleItemMerged
{
	public PuzzleItemMergedHV (NodeKey key, ItemKey iKey, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, iKey, block, subBlocks)
	{
		Value = NodeValue.None;
	}

	public override bool CanDrop ()
	{
		return false;
	}
}
