/*
 * Locks the whole scene and plays the start sound. After the inherited DelayToPop, it pops an
 * All-pattern group from this node. Measured from that pop, the scene is unlocked after
 * DelayToDrop and base.DoPop runs after DelayToDie.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeItemMergeAll : GamePuzzleNodeItemMerged
{
    [SerializeField]
    private string SFXStartName;
    public float ShakeTime;
    [SerializeField]
    private float DelayToDrop = 0.5f;
    [SerializeField]
    private float DelayToDie = 2f;

    public override void DoPop()
    {
        PuzzleSceneInstance scene = LogicScene;
        scene.SetLockAll(true);
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXStartName);

        UnityTimer.Start(GameMain.Instance, DelayToPop, () =>
        {
            // The All pattern is built with null offset and range, unlike the row and column
            // patterns.
            PuzzlePopGroup popGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.All, null, null);
            popGroup.Pop(true);

            UnityTimer.Start(GameMain.Instance, DelayToDrop, () =>
            {
                scene.SetLockAll(false);
            });
            UnityTimer.Start(GameMain.Instance, DelayToDie, () =>
            {
                // base.DoPop is deferred so the node stays until the board pop has played out, 2
                // seconds by default.
                base.DoPop();
            });
        });
    }
}
