/*
 * Magic ball node with hit points from its key; each pop costs the method's damage unless fence or
 * honey shields it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleNodeMagicBall : PuzzleNodeInstance {
	public PuzzleNodeMagicBall(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) 
		: base(key, block, subBlocks)
	{
		this.HitPoint = key.Prop.HitPoint;
	}

    protected override void DoPop(PuzzlePoppingMethod method)
    {
        if (!HaveFenceOrHoney())
        {
            DoDamage(method.Damage);
        }
        base.DoPop(method);
    }

    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        if (HitPoint == 1)
        {
            // On its last hit point, a neighbour pop must match the ball's colour or be
            // colourless; with more hit points left, any method it can pop with works.
            return Popable(popMethod) && (popMethod.Value == Value || popMethod.Value == NodeValue.None);
        }
        return Popable(popMethod);
    }
}
