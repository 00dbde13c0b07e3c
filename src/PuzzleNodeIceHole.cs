/*
 * An expanding locker that can never be popped directly. Its hit point and expansion rules come
 * from its base.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;

public class PuzzleNodeIceHole : PuzzleNodeExpending
{
    public PuzzleNodeIceHole(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
    }

    //! 不可爆炸
    public override bool Popable(PuzzlePoppingMethod method)
    {
        return false;
    }
}
