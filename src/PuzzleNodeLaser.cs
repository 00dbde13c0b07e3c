/*
 * Laser node that stays fixed on the board. It takes HitPoint from its key and is forced
 * colourless. It never drops, pops or pops its neighbours, does not chain with other nodes,
 * produces no items, and reports itself as special rather than normal.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleNodeLaser : PuzzleNodeInstance
{
	public PuzzleNodeLaser(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		: base(key, block, subBlocks)
	{
		this.HitPoint = key.Prop.HitPoint;
		Value = NodeValue.None;
	}
    public override bool CanPopNeighbour(PuzzlePoppingMethod popMethod)
    {
        return false;
    }

    public override bool CanDrop()
    {
        return false;
    }

    public override bool CanPop(PuzzlePoppingMethod popMethod)
    {
        return false;
    }
	public override bool IsNormalNode()
	{
		return false;
	}

	public override bool IsSpeciallyNode()
	{
		return true;
	}

	public override bool ContinuousTo(PuzzleNodeInstance node)
	{
		return false;
	}

	public override bool CanGenerateItem()
	{
		return false;
	}
}
