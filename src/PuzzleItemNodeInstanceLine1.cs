/*
 * A colourless item node: it passes its keys, block and sub-blocks to the item base unchanged,
 * then clears the colour value.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;

public class PuzzleItemNodeInstanceLine1 : PuzzleItemNodeInstance
{
    public PuzzleItemNodeInstanceLine1(PuzzleNodeInstance.NodeKey key, 
                                       PuzzleNodeInstance.ItemKey iKey, 
                                       PuzzleBlock block, 
                                       List<PuzzleBlock> subBlocks):base(key, iKey, block, subBlocks)
    {
        this.Value = NodeValue.None;
    }
}
