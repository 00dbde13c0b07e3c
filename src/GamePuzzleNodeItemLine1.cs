/*
 * Line item node that pops a vertical line group for V1 and a horizontal one for any other item.
 * Like the area item, it goes back to idle when auto-popping and the group cannot pop. Otherwise
 * it moves to the LineEff layer, triggers Use, pops the group and locks its column or row for
 * UnlockDelay before the base pop.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeItemLine1 : GamePuzzleNodeItem
{
    public GameObject H, V;

    public override void DoPop()
    {
        bool vertical = NodeInstance.Item == PuzzleNodeInstance.ItemType.V1;

        {
            
            PuzzlePopGroup popGroup = null;
            if (vertical)
            {
                popGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.Ver, ItemNode.Offset, ItemNode.Range);
            }
            else
            {
                popGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.Hor, ItemNode.Offset, ItemNode.Range);
            }
            if(NodeInstance.AutoPopDelay > 0 && !popGroup.CanPop())
            {
                FSM.DoIdle();
            }

            else
            {
                transform.SetParent(GameMain.Instance.GetPopEffLayer("LineEff"), true);
                GetComponentInChildren<Animator>().SetTrigger("Use");
                popGroup.Pop(true);
                PuzzleSceneInstance scene = LogicScene;
                if (vertical)
                {
                    // The column index is copied before base.DoPop so the timer unlocks the same
                    // column.
                    int coordX = NodeInstance.StayingBlock.Coord.x;
                    scene.SetLockColume(coordX, true);
                    UnityTimer.Start(GameMain.Instance, UnlockDelay, () => 
                    {
                        scene.SetLockColume(coordX, false);
                    });
                }
                else
                {
                    // The row is captured the same way, so the delayed unlock ignores any later
                    // change to the node.
                    int coordY = NodeInstance.StayingBlock.Coord.y;
                    scene.SetLockRow(coordY, true);
                    UnityTimer.Start(GameMain.Instance, UnlockDelay, () =>
                    {
                        scene.SetLockRow(coordY, false);
                    });
                }
                base.DoPop();
            }
        }
    }

    /// <summary>
    /// Called from Reset after base.Reset. H shows only for H1, and V shows for every other item.
    /// </summary>
    public void UpdateImage()
    {
        bool isHoriz = NodeInstance.Item == PuzzleNodeInstance.ItemType.H1;
        H.SetActive(isHoriz);
        V.SetActive(!isHoriz);
    }

    public override void Reset()
    {
        base.Reset();
        UpdateImage();
        GetComponent<Image>().enabled = false;
    }
}
