/*
 * Base character node; it passes construction to the node base without the character key and never
 * generates items.
 */
using System.Collections.Generic;

public class PuzzleCharacterNode : PuzzleNodeInstance
{
	public PuzzleCharacterNode (PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks, PuzzleNodeInstance.CharacterKey ck)
		:base(key, block, subBlocks)
	{
	}

	public override bool CanGenerateItem ()
	{
		return false;
	}
}
