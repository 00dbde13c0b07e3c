/*
 * Ordinary coloured node that chains with normal neighbours of the same colour and counts as
 * normal unless an attached state overrides that flag.
 */
using System.Collections.Generic;

public class PuzzleNodeNormal : PuzzleNodeInstance {
	public PuzzleNodeNormal(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) 
		: base(key, block, subBlocks)
	{
	}

	public override bool IsNormalNode()
	{
		for (int i = 0; i < PuzzleStatus.Count; ++i)
		{
			if (PuzzleStatus[i].OverrideNormalFlag())
			{
				return false;
			}
		}
		return true;
	}

    public override bool CanPopDirty()
    {
        return true;
    }

	public override bool IsSpeciallyNode()
	{
		return HaveFenceOrHoney();
	}

	/// <summary>
	/// Both nodes must be poppable, so a state that vetoes popping on either side breaks the chain.
	/// </summary>
	public override bool ContinuousTo(PuzzleNodeInstance node)
	{
		return node.IsNormalNode() && Value == node.Value && node.CanBePopped() && this.CanBePopped();
	}
}
