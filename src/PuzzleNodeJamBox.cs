/*
 * Jam box node that takes HitPoint 1 and its GroupId from the key, registers itself with the scene
 * on construction, and never drops.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleNodeJamBox : PuzzleNodePopByNeighbour
{
	public int GroupId;
	
	public PuzzleNodeJamBox(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		:base(key, block, subBlocks)
	{
		this.HitPoint = 1;
		this.GroupId = key.Prop.GroupId;
		GameMain.Instance.GetScene().AddJamBox(this);
	}

	public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
	{
		return Popable(popMethod);
	}

	public override bool CanPop(PuzzlePoppingMethod popMethod)
	{
        // Pops only when the base allows it and one of two cases holds: the box carries Jam and
        // the pop is not a self pop, or the pop is a self pop whose group was triggered by this
        // box.
        return base.CanPop(popMethod) && ((HaveJam() && popMethod.PoppingType != PuzzlePoppingMethod.ElimitateType.SelfPop) || (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.SelfPop && popMethod.PoppingGroup != null && popMethod.PoppingGroup.Trigger == this));
	}

    public override bool CanDrop()
    {
        return false;
    }
}
