/*
 * A pop-by-neighbour node that adds nothing to its base behaviour.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;

//! 飞机
public class PuzzleNodeAirplane : PuzzleNodePopByNeighbour
{
    public PuzzleNodeAirplane(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : 
        base(key, block, subBlocks)
    {

    }
}
