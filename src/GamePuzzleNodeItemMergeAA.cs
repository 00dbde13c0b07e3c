/*
 * Merged item node that locks the whole scene and plays its boom sound. 1.5 s later it pops the
 * area group from its offset and range and runs the base pop. The scene unlocks 0.5 s after that,
 * 2 s after DoPop in total.
 */
using PelviRio;
using UnityEngine;

public class GamePuzzleNodeItemMergeAA : GamePuzzleNodeItemMerged
{
    [SerializeField]
    private string SFXBoomName;

    public float ShakeTime;

    public override void DoPop()
    {
        {
            PuzzleSceneInstance scene = LogicScene;
            scene.SetLockAll(true);

            // Play Effect
            GameSoundManager.Instance.PlaySFX(SFXBoomName);


            UnityTimer.Start(GameMain.Instance, 1.50f, () =>
            {
                UnityTimer.Start(GameMain.Instance, 0.5f, () => 
                {
                    scene.SetLockAll(false);
                });
                
                PuzzlePopGroup popGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.Area, ItemNode.Offset, ItemNode.Range);
                popGroup.Pop(true);
                base.DoPop();
            });

        }
    }
}
