/*
 * Base item node. It takes Offset and Range from the item key when one is given and always counts
 * as dirty-popping. It links only to other poppable items while it is poppable itself, and it
 * never pops neighbours.
 */
using System.Collections.Generic;

using System;

public class PuzzleItemNodeInstance : PuzzleNodeInstance
{
	public int[] Range;
	/// <summary>
	/// Defaults to a single zero offset; Range stays null when no item key is passed.
	/// </summary>
	public int[] Offset = new int[] { 0 };
	
	public PuzzleItemNodeInstance (NodeKey key, ItemKey iKey, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, block, subBlocks)
	{
        if (iKey != null)
        {
            Offset = iKey.Offset;
            Range = iKey.Range;
        }
	}

	public override bool CanPopDirty ()
	{
		return true;
	}

	public override bool IsItemNode ()
	{
		return true;
	}

	public override bool ContinuousTo (PuzzleNodeInstance node)
	{
		return node.IsItemNode() && node.CanBePopped() && CanBePopped();
	}

	public override bool CanPopNeighbour (PuzzlePoppingMethod popMethod)
	{
		return false;
	}
}
