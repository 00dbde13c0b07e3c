/*
 * A colorless locker that takes its hit points from the prop and reports that it blocks props.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodePropBlocker : PuzzleLockerNodeNoneColor 
{
	public PuzzleNodePropBlocker (NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base (key, block, subBlocks)
	{
		HitPoint = key.Prop.HitPoint;
		Value = NodeValue.None;
	}

	public override bool CanBlockProp ()
	{
		return true;
	}
}
