/*
 * A one-hit-point node that neighbouring pops can destroy. A color-checking variant and a combo
 * variant reuse the same damage logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodePopByNeighbour : PuzzleNodeInstance
{
	public PuzzleNodePopByNeighbour(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks):base(key, block, subBlocks)
	{
		HitPoint = 1;
	}

	/// <summary>
	/// Damage is applied first, and the base pop only runs once HitPoint has reached zero or below.
	/// </summary>
	protected override void DoPop(PuzzlePoppingMethod method)
	{
		DoDamage(method.Damage);
		if(HitPoint <= 0)
			base.DoPop(method);
	}

	/// <summary>
	/// Any method that Popable accepts from a neighbour counts, and the node never links into a
	/// match itself.
	/// </summary>
	public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
	{
		return Popable(popMethod);
	}

	public override bool ContinuousTo(PuzzleNodeInstance node)
	{
		return false;
	}

	public override bool IsSpeciallyNode()
	{
		return true;
	}
}

public class PuzzleNodePopColorNeighbour : PuzzleNodePopByNeighbour
{
	public PuzzleNodePopColorNeighbour(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks):base(key, block, subBlocks)
	{
		HitPoint = 1;
	}

	/// <summary>
	/// A neighbour's pop counts only when its color equals this node's Value or when it has no
	/// color at all.
	/// </summary>
	public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
	{
		return Popable(popMethod) 
		       && (popMethod.Value == Value || popMethod.Value == NodeValue.None);
	}
}

public class PuzzleNodePopToCombo : PuzzleNodePopByNeighbour
{
	public PuzzleNodePopToCombo(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks):base(key, block, subBlocks)
	{
		HitPoint = 1;
	}	
}
