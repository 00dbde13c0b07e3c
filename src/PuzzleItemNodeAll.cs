/*
 * Item node that adds nothing beyond the base item node behaviour.
 */
using System.Collections.Generic;

public class PuzzleItemNodeAll : PuzzleItemNodeInstance
{
	public PuzzleItemNodeAll (NodeKey key, ItemKey iKey, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, iKey, block, subBlocks)
	{
	}
}
