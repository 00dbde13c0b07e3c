/*
 * Locks the whole scene, pops a combined horizontal-and-vertical pattern group at once, unlocks
 * the scene after half a second, and calls base.DoPop immediately.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeItemMergeHV : GamePuzzleNodeItemMerged
{
    public override void DoPop()
    {
        PuzzleSceneInstance scene = LogicScene;
        scene.SetLockAll(true);

        PuzzlePopGroup hvGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.HV,
            ItemNode.Offset, ItemNode.Range);
        hvGroup.Pop(true);

        UnityTimer.Start(GameMain.Instance, 0.5f, () =>
        {
            scene.SetLockAll(false);
        });

        base.DoPop();
    }
}
