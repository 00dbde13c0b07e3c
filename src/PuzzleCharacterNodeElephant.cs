/*
 * Mole variant that differs only in dropping: it may fall unless it carries fence or honey.
 */
using System.Collections.Generic;

public class PuzzleCharacterNodeElephant : PuzzleCharacterNodeMole
{
	public PuzzleCharacterNodeElephant (PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks, PuzzleNodeInstance.CharacterKey ck)
		:base(key, block, subBlocks, ck)
	{
    }

	public override bool CanDrop ()
	{
		return !HaveFenceOrHoney();
	}
}
