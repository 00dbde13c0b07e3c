/*
 * Pops a merged item in two timed waves: a horizontal pattern group after PopHDelay and a vertical
 * pattern group after PopVDelay. Both groups are built at once, and the scene cell under every
 * node in either group is locked. Idle nodes are also locked, so nothing else acts on them during
 * the wait. When its timer fires, each wave returns its still-locked nodes to idle and pops its
 * group. Half a second later it releases the scene locks on its own cells. base.DoPop runs at
 * once, before either wave fires.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeItemMergeAHV : GamePuzzleNodeItemMerged
{
    [SerializeField]
    private float PopHDelay = 0.2f;
    [SerializeField]
    private float PopVDelay = 0.8f;

    public override void DoPop()
    {
        // Both groups use the same Offset and Range taken from the item node; only the pattern
        // differs.
        int[] offsetHori = ItemNode.Offset;
        int[] rangeHori = ItemNode.Range;
        PuzzlePopGroup horiGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.Hor,
            ItemNode.Offset, ItemNode.Range);

        PuzzlePopGroup vertGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.Ver,
            offsetHori, rangeHori);
        
        PuzzleSceneInstance scene = LogicScene;

        List<PuzzleBlock> blockListH = new List<PuzzleBlock>();
        foreach (PuzzleNodeInstance popNode in horiGroup.PopList)
        {
            // Blocks are saved here because the delayed unlock needs the same cells after the pop
            // has run.
            blockListH.Add((PuzzleBlock)popNode.StayingBlock);
            PuzzleBlockInstance coordBlock = popNode.StayingBlock;
            scene.SetLock(coordBlock.Coord.x, coordBlock.Coord.y, true);

            // Only idle nodes are locked; nodes already in another state keep it, and the wave
            // will not touch them later.
            if (popNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
                popNode.Lock();
        }

        List<PuzzleBlock> blockListV = new List<PuzzleBlock>();
        foreach (PuzzleNodeInstance popNode in vertGroup.PopList)
        {
            blockListV.Add((PuzzleBlock)popNode.StayingBlock);
            PuzzleBlockInstance coordBlock = popNode.StayingBlock;
            scene.SetLock(coordBlock.Coord.x, coordBlock.Coord.y, true);

            if (popNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
                popNode.Lock();
        }

        UnityTimer.Start(GameMain.Instance, PopHDelay, () =>
        {
            foreach (PuzzleNodeInstance popNode in horiGroup.PopList)
            {
                // Only nodes still Locked are unlocked and idled before the pop, so a node whose
                // state changed during the delay is left alone.
                if (popNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Locked)) 
                { 
                    popNode.UnLock();
                    popNode.DoIdle();
                }
            }

            horiGroup.Pop(true);

            // The scene cells stay locked for 0.5 seconds after the pop before moves through them
            // are allowed again.
            UnityTimer.Start(GameMain.Instance, 0.5f, () => 
            {
                for (int i = 0; i < blockListH.Count; i++)
                {
                    PuzzleBlock block = blockListH[i];
                    PuzzleBlockInstance coordBlock = block as PuzzleBlockInstance;
                    scene.SetLock(coordBlock.Coord.x, coordBlock.Coord.y, false);
                }
            });
        });

        UnityTimer.Start(GameMain.Instance, PopVDelay, () =>
        {
            foreach (PuzzleNodeInstance popNode in vertGroup.PopList)
            {
                if (popNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Locked)) 
                {
                    popNode.UnLock();
                    popNode.DoIdle();
                }
                    
            }
            vertGroup.Pop(true);

            UnityTimer.Start(GameMain.Instance, 0.5f, () =>
            {
                for (int i = 0; i < blockListV.Count; i++)
                {
                    PuzzleBlock block = blockListV[i];
                    PuzzleBlockInstance coordBlock = block as PuzzleBlockInstance;
                    scene.SetLock(coordBlock.Coord.x, coordBlock.Coord.y, false);
                }
            });
        });

        // Runs immediately; the popping itself happens later in the timers above.
        base.DoPop();
    }
}
