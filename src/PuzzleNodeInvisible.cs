/*
 * Invisible sub-node that fills an extra block on behalf of an owner node.
 */
using UnityEngine;

public class PuzzleNodeInvisible : PuzzleSubNode, IPuzzleGameObject
{
	public PuzzleNodeInvisible(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, PuzzleNode owner, int index)
		: base(key, block, owner, index)
	{
	}
}
