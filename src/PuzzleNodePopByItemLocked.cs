/*
 * A colorless special node that cannot drop, generates no items and pops only from Item or
 * PuzzleItem methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodePopByItemLocked : PuzzleNodeInstance
{
	public PuzzleNodePopByItemLocked (NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base (key, block, subBlocks)
	{
		Value = NodeValue.None;
	}

	public override bool CanGenerateItem ()
	{
		return false;
	}

	public override bool IsNormalNode ()
	{
		return false;
	}

	public override bool IsSpeciallyNode ()
	{
		return true;
	}

	public override bool CanDrop()
	{
		return false;
	}

	/// <summary>
	/// Unlike PuzzleNodePopByItem, Skill methods are rejected here.
	/// </summary>
	public override bool Popable (PuzzlePoppingMethod popMethod)
	{
		return popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item
		       || popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem;
	}
}
