/*
 * Owl node that starts with two hit points and regains them between turns. Pop marks it as hurt,
 * and OnEndTurn recovers only if no pop reached it during that turn, then clears the mark for the
 * next turn.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodeOwl : PuzzleNodeInstance
{
    private bool mHurt; // 是否被消除引擎挤中过
    public bool IsRecover;

    public PuzzleNodeOwl(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) 
        : base(key, block, subBlocks)
    {
        this.HitPoint = 2;
    }

    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return true;
    }

    public override void OnEndTurn()
    {
        if (!mHurt)
        {
            Recover();
        }

        mHurt = false;

        base.OnEndTurn();
    }

    public override void OnNewTurn()
    {
        base.OnNewTurn();
    }

    public override bool CanPop(PuzzlePoppingMethod popMethod)
    {
        return base.CanPop(popMethod) ;
    }

    public override bool CanBePopped()
    {
        return base.CanBePopped();
    }

    public override void Pop(PuzzlePoppingMethod popMethod)
    {        
        mHurt = true;
        base.Pop(popMethod);
    }

    public override bool CanDrop()
    {
        return base.CanDrop();
    }

    /// <summary>
    /// Example: from HitPoint 1, the first step gives 2 and sets IsRecover, then clamping 3 leaves
    /// 2. From 0, the first step gives 1 and clamping 2 gives 2, without setting IsRecover.
    /// </summary>
    private void Recover()
    {
        HitPoint += 1;
        if (HitPoint == 2)
        {
            IsRecover = true;
        }

        HitPoint = Mathf.Clamp(HitPoint + 1, 0, 2); 
    }
}
