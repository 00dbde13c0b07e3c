/*
 * A wildcard node that starts with no color, takes the color of a normal node it is linked to, and
 * can be popped by any method except a player click.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodeUniversal : PuzzleNodeInstance
{
	public PuzzleNodeUniversal (NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base (key, block, subBlocks)
	{
		Value = NodeValue.None;
	}

	public override bool IsNormalNode ()
	{
		return Value != NodeValue.None;
	}

	public override bool Popable (PuzzlePoppingMethod method)
	{
		return method.PoppingType != PuzzlePoppingMethod.ElimitateType.PlayerClick;
	}

	/// <summary>
	/// The neighbour's color is adopted before the base check, so Value changes even when the link
	/// is refused.
	/// </summary>
	public override bool ContinuousTo (PuzzleNodeInstance node)
	{
		if (node.IsNormalNode ())
			Value = node.Value;
		return base.ContinuousTo (node) && node.IsNormalNode ();
	}
}
