/*
 * Collectible node with no value that takes its collection id from the key. It can't be popped,
 * counts as special, and can always drop out of the board.
 */
using System.Collections.Generic;


public class PuzzleDropCollect : PuzzleNodeInstance
{	
    public int Id = -1;
	
	public PuzzleDropCollect (NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, block, subBlocks)
    {
		Value = NodeValue.None;
        Id = key.Prop.CollectionId;
	}

	public override bool Popable (PuzzlePoppingMethod method)
	{
		return false;
	}

	public override bool IsSpeciallyNode ()
	{
		return true;
	}

	public override bool CanDropOut ()
	{
		return true;
	}

	public override int GetCollectionId ()
	{
		return Id;
	}
}
