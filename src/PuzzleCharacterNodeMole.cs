/*
 * Character node that neighbours can pop whenever its own Popable check allows. It never links
 * into matches, never drops, never pops neighbours, and counts as a special node.
 */
using System.Collections.Generic;

public class PuzzleCharacterNodeMole : PuzzleCharacterNode
{
	public PuzzleCharacterNodeMole (PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks, PuzzleNodeInstance.CharacterKey ck)
		:base(key, block, subBlocks, ck)
	{
	}

	public override bool PoppableByNeighbour (PuzzlePoppingMethod popMethod)
	{
		return Popable(popMethod);
	}

	public override bool ContinuousTo (PuzzleNodeInstance node)
	{
		return false;
	}

	public override bool IsSpeciallyNode ()
	{
		return true;
	}

	public override bool CanDrop ()
	{
		return false;
	}

	public override bool CanPopNeighbour (PuzzlePoppingMethod popMethod)
	{
		return false;
	}
}
