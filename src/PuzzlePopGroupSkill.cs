using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pops a block list chosen by a skill; there is no flood fill, so Setup is empty. Only the blocks
/// whose node takes this pop are kept.
/// </summary>
public class PuzzlePopGroupSkill : PuzzlePopGroup
{
	public PuzzlePopGroupSkill(PuzzleNodeInstance trigger, List<PuzzleBlockInstance> blockList) : base(trigger)
	{
		foreach (PuzzleBlockInstance block in blockList)
		{
			if (block.CanPopNode(GetPoppingMethod()))
			{
				AddNodeToList(block, mPopList);
			}
		}
		InitExtraPopList();
	}

	protected override void Setup()
	{
	}

	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = mTrigger.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.Skill);
		poppingMethod.PoppingGroup = this;
		return poppingMethod;
	}

	public override bool CanPop()
	{
		return true;
	}
}
