/*
 * Item node whose value is set to None when it is constructed.
 */
using System.Collections.Generic;

public class PuzzleItemNodeArea : PuzzleItemNodeInstance
{
	public PuzzleItemNodeArea (NodeKey key, ItemKey iKey, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, iKey, block, subBlocks)
	{
		Value = NodeValue.None;
	}
}
