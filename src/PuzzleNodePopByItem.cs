/*
 * A special node with no color that never generates items and can only be popped by Item,
 * PuzzleItem or Skill methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodePopByItem : PuzzleNodeInstance
{
    public PuzzleNodePopByItem(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base(key, block, subBlocks)
    {
        Value = NodeValue.None;
    }

    public override bool CanGenerateItem()
    {
        return false;
    }

    public override bool IsNormalNode()
    {
        return false;
    }

    public override bool IsSpeciallyNode()
    {
        return true;
    }

    /// <summary>
    /// Color plays no part here; only the method type decides, so matches and player clicks never
    /// pop it.
    /// </summary>
    public override bool Popable(PuzzlePoppingMethod popMethod)
    {
        return popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item
            || popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem
            || popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Skill;
    }
}
