/*
 * A normal node whose only change is reporting itself as a combo node.
 */
using System.Collections.Generic;
using UnityEngine;
using ES2Types;

public class PuzzleNodeCombo : PuzzleNodeNormal
{
    public PuzzleNodeCombo(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
    }

    public override bool IsComboNode()
    {
        return true;
    }
}
