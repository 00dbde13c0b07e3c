using UnityEngine;

public class PuzzleNodeInvisible : PuzzleSubNode
{
	public PuzzleNodeInvisible(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, PuzzleNode owner, int index)
		: base(key, block, owner, index)
	{
	}
}
