/*
 * Base for merged items; it keeps the key's source block list and clears it on construction.
 * TryMergeToItem finds the two highest item types among the participants and maps that pair to a
 * merged type.
 */
using System.Collections.Generic;

public class PuzzleItemMerged : PuzzleItemNodeInstance
{
	protected List<PuzzleNodeInstance> mMergingSrc;
	public PuzzleItemMerged (NodeKey key, ItemKey iKey, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, iKey, block, subBlocks)
	{
		// The field and the key share one list, so clearing it also empties key.SourceBlocks.
		mMergingSrc = key.SourceBlocks;
		mMergingSrc.Clear();
	}

    // node 被弹射的节点，通过这个节点判断组成的union类型
    // all 参与的必须是item node
    public static PuzzleNodeInstance.ItemType TryMergeToItem (PuzzleNodeInstance baseNode, List<PuzzleNodeInstance> all, out PuzzleNodeInstance.NodeValue changingValue)
	{
		changingValue = NodeValue.None;
		if (!baseNode.IsItemNode())
        {
			return ItemType.None;
        }

		ItemType nFstResultTemp = ItemType.None;
		ItemType nSgdResultTemp = ItemType.None; 

		// One pass keeps the highest and second-highest ItemType in enum order; changingValue is
		// the value of the node that last set the highest.
		foreach (PuzzleNodeInstance node in all)
		{
			ItemType property = node.Item;
			if (property > nFstResultTemp)
			{
				nSgdResultTemp = nFstResultTemp;
				nFstResultTemp = property;
				changingValue = node.Value;
			}
			else if (property > nSgdResultTemp)
			{
				nSgdResultTemp = property;
			}
		}
		
		// All with All gives Merged_All_All, and All with a line or Area3 gives
		// Merged_All_Changing. Area3 with Area3 gives Merged_Area5, Area3 with a line gives
		// Merged_HV3, and any two lines give Merged_HV1. Every other pair, including a lone item,
		// gives None.
		switch(nFstResultTemp)
		{
		case ItemType.All:
		{
			switch(nSgdResultTemp)
			{
			case ItemType.All:
				return ItemType.Merged_All_All;
			case ItemType.H1:
			case ItemType.V1:
			case ItemType.Area3:
				return ItemType.Merged_All_Changing;
			default:
				break;
			}
		}
			break;
		case ItemType.Area3:
		{
			switch(nSgdResultTemp)
			{
			case ItemType.Area3:
				return ItemType.Merged_Area5;
			case ItemType.V1:
			case ItemType.H1:
				return ItemType.Merged_HV3;
			default:
				break;
			}
		}
			break;
		case ItemType.V1:
        case ItemType.H1:
        {
			switch (nSgdResultTemp)
			{
			case ItemType.H1:
				return ItemType.Merged_HV1;
			case ItemType.V1:
				goto case ItemType.H1;
			default:
				break;
			}
        }
			break;
		default:
			break;
		}

		return ItemType.None;
	}

	public override bool CanGenerateItem ()
	{
		return false;
	}
}
