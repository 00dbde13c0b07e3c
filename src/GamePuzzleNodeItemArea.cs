/*
 * Bomb-style item node that pops the area group built from its offset and range. When it is
 * auto-popping and the group cannot pop yet, it returns to idle instead. Otherwise it plays the
 * bomb effect, pops the group, locks each popped cell, unlocks the cells after UnlockDelay and
 * then runs the base pop.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeItemArea : GamePuzzleNodeItem
{


    public override void Reset()
    {
        base.Reset();

        GetComponent<Image>().enabled = false;
    }

    public override void DoPop()
    {
        PuzzlePopGroup popGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.Area, ItemNode.Offset, ItemNode.Range);


        {
            if (NodeInstance.AutoPopDelay > 0 && !popGroup.CanPop())
            {
                FSM.DoIdle();
            }
            else
            {
                // The effect sits half a block above the node, in world space.
                GameUtility.PlayPooledAuto("FX_BombPop", GameMain.Instance.GetPopEffLayer("FX_BombPop"), this.transform.parent.TransformPoint(this.transform.localPosition + new Vector3(0f, 0.5f * GameMain.Instance.GetBlockSize(0).y, 0f)), Vector3.one, Quaternion.identity, null, 1f);
                {
                    popGroup.Pop(true);
                    PuzzleSceneInstance scene = LogicScene;
                    // The cells are saved in a list so the timer unlocks exactly the cells it
                    // locked.
                    List<PuzzleBlock> blockList = new List<PuzzleBlock>();
                    foreach (var item in popGroup.PopList)
                    {
                        blockList.Add((PuzzleBlock)item.StayingBlock);

                        scene.SetLock(item.StayingBlock.Coord.x, item.StayingBlock.Coord.y, true);
                    }
                    UnityTimer.Start(GameMain.Instance, UnlockDelay, () =>
                    {
                        for (int i = 0; i < blockList.Count; i++)
                        {
                            PuzzleBlock block = blockList[i];
                            scene.SetLock(block.Coord.x, block.Coord.y, false);
                        }
                    });

                    base.DoPop();

                }
            }
        }
    }
}
