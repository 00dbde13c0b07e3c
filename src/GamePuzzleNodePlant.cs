/*
 * A plant node whose remaining hit points drive a progress fill and an icon that moves along a
 * track. Reset picks the horizontal variant, child 0, or the vertical one, child 1, when Item is
 * V1. It hides sprouts and progress images, removes extra children, and picks the progress image
 * by dir. Update reacts when the index derived from hit points changes: it reveals a sprout, moves
 * or snaps the icon, makes it jump and tweens the fill. DoPop deals one damage. At zero it copies
 * the icon, hides the plant, pops, plays effects and flies the copy to the plant's target
 * position.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodePlant : GamePuzzleHPNode
{
    [SerializeField]
    private string SFXHPDownName;

    private int mLastIndex;

    /// <summary>
    /// Local icon positions along the horizontal track, from left to right.
    /// </summary>
    List<Vector3> HoriPositions = new List<Vector3>()
    {
        new Vector3(-173.17f, -7.66f, 0f),
        new Vector3(-57.15f, -7.66f, 0f),
        new Vector3(59.45f, -7.66f, 0f),
        new Vector3(173.9f, -7.66f, 0f),
    };

    /// <summary>
    /// Local icon positions along the vertical track, from bottom to top.
    /// </summary>
    List<Vector3> VertPositions = new List<Vector3>()
    {
        new Vector3(0f, -161.4f, 0f),
        new Vector3(0f, -59.5f, 0f),
        new Vector3(0f, 42.1f, 0f),
        new Vector3(0f, 143.48f, 0f),
    };

    UnityEngine.UI.Image progress;
    
    const float MoveDuration = 1.15f;
    public AnimationCurve curve;
    
    private Transform mPlantTransform;

    /// <summary>
    /// Left empty, so the base Start does not run for plants.
    /// </summary>
    protected override void Start()
    {
    }

    public override void Reset()
    {        
        base.Reset();
        GetComponent<Image>().enabled = false;

        PuzzleNodePlant plant = (NodeInstance as PuzzleNodePlant);
        if (NodeInstance.Item == PuzzleNodeInstance.ItemType.V1)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            // The chosen variant is shown only while the plant has no honey; EnablePlant shows it
            // later.
            transform.GetChild(1).gameObject.SetActive(!plant.HaveHoney());
            mPlantTransform = transform.GetChild(1);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(!plant.HaveHoney());
            transform.GetChild(1).gameObject.SetActive(false);
            mPlantTransform = transform.GetChild(0);
        }

        // Both variants are reset: the sprouts under child 3 and the progress images at children 1
        // and 2 are hidden.
        for (int i = 0; i < 2; ++i)
        {
            Transform trans = transform.GetChild(i);
            for(int j = 0; j < trans.GetChild(3).childCount; ++j)
            {
                trans.GetChild(3).GetChild(j).gameObject.SetActive(false);
            }
            trans.GetChild(1).gameObject.SetActive(false);
            trans.GetChild(2).gameObject.SetActive(false);
            // Children from index 5 up are copies that DoPop instantiates under the variant; any
            // left over are destroyed.
            for(int j=5; j < trans.childCount; ++j)
            {
                GameDebug.Log("Removing duplicate gameobject");
                Destroy(trans.GetChild(j).gameObject);
            }
        }

        // Up and Down use the vertical variant's progress images, and Left and Right use the
        // horizontal ones.
        if (plant.dir == PuzzleScene.PuzzleDir.Up)
        {
            progress = transform.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Image>();
        }
        else if (plant.dir == PuzzleScene.PuzzleDir.Down)
        {
            progress = transform.GetChild(1).GetChild(2).GetComponent<UnityEngine.UI.Image>();
        }
        else if (plant.dir == PuzzleScene.PuzzleDir.Left)
        {
            progress = transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Image>();
        }
        else if (plant.dir == PuzzleScene.PuzzleDir.Right)
        {
            progress = transform.GetChild(0).GetChild(2).GetComponent<UnityEngine.UI.Image>();
        }

        progress.gameObject.SetActive(true);
        progress.fillAmount = 0;

        // -1 makes the next Update redraw and snap the icon to its end position, since the tween
        // needs a previous index above 0.
        mLastIndex = -1;
    }

    public void EnablePlant()
    {
        mPlantTransform.gameObject.SetActive(true);
    }

    public override void DoPop()
    {
        string iconName;

        if (NodeInstance.Item == PuzzleNodeInstance.ItemType.V1)
        {
            iconName = "FX_PuzzlenodeplantV";
        }
        else
        {            
            iconName = "FX_PuzzlenodeplantH";
        }

        PuzzleNodePlant plant = (NodeInstance as PuzzleNodePlant);

        Singleton<GameSoundManager>.Instance.PlaySFX(SFXHPDownName);
        NodeInstance.DoDamage(1);
        if (NodeInstance.HitPoint > 0)
        {
            FSM.DoIdle();
        }
        else
        {
            // Child 4 is the icon that Update moves; the copy is made before the original is
            // hidden.
            Transform transformToDup = mPlantTransform.GetChild(4);
            GameObject duplicate = Instantiate(transformToDup.gameObject, mPlantTransform, false);
            mPlantTransform.gameObject.SetActive(false);
            base.DoPop();
            GameUtility.PlayPooledAuto(iconName, GameMain.Instance.GetPopEffLayer(iconName), mPlantTransform.GetChild(0).position, Vector3.one, Quaternion.identity);
            GameUtility.PlayPooledAuto("FX_PlantDack", GameMain.Instance.GetPopEffLayer("FX_PlantDack"), transformToDup.position, Vector3.one, Quaternion.identity);
            Vector3 worldPosition;
            // The copy flies only when a target position exists, and it is destroyed when it
            // arrives.
            if (GameMain.Instance.GetTargetPosition(PuzzleNodeInstance.NodeType.Plant, out worldPosition))
            {
                GameMain.Instance.FlyToTarget(worldPosition, duplicate.transform, () => {
                    Destroy(duplicate);
                }, 0f, true);
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        if (NodeInstance != null)
        {
            PuzzleNodePlant plant = (NodeInstance as PuzzleNodePlant);
            // Everything below is redrawn only when this index changes, not every frame.
            int index = plant.GetIndexFromHitPoint();

            if (index != mLastIndex)
            {
                Transform plantTransform = mPlantTransform.GetChild(3);
                Transform iconTransform = mPlantTransform.GetChild(4);
                // Up and Left reveal sprout index-2 once the index reaches 2; Down and Right
                // reveal sprout index while it is below 4, so at index 3 Up shows sprout 1 and
                // Down shows sprout 3.
                if (plant.dir == PuzzleScene.PuzzleDir.Up || plant.dir == PuzzleScene.PuzzleDir.Left)
                {
                    if (index >= 2)
                    {
                        plantTransform.GetChild(index - 2).gameObject.SetActive(true);
                    }
                }
                else if (plant.dir == PuzzleScene.PuzzleDir.Down || plant.dir == PuzzleScene.PuzzleDir.Right)
                {
                    if (index < 4)
                    {
                        plantTransform.GetChild(index).gameObject.SetActive(true);
                    }
                }

                // Tweens only between two track indices 1 to 4; otherwise the icon snaps to a
                // fixed end position.
                if (index > 0 && index < 5 && mLastIndex > 0)
                {
                    Vector3 movePos = Vector3.zero;
                    if (plant.dir == PuzzleScene.PuzzleDir.Right)
                    {
                        // Horizontal dirs use index-1, so index 2 moves the icon to x -57.15.
                        movePos = HoriPositions[index - 1];
                    }
                    else if (plant.dir == PuzzleScene.PuzzleDir.Left)
                    {
                        movePos = HoriPositions[index - 1];
                    }
                    else if (plant.dir == PuzzleScene.PuzzleDir.Down)
                    {
                        // Vertical dirs count from the top, so index 1 goes to y 143.48 and index
                        // 4 to y -161.4.
                        movePos = VertPositions[4 - index];
                    }
                    else if (plant.dir == PuzzleScene.PuzzleDir.Up)
                    {
                        movePos = VertPositions[4 - index];
                    }
                    iconTransform.DOLocalMove(movePos, MoveDuration).SetEase(curve);
                }
                else
                {

                    if (plant.dir == PuzzleScene.PuzzleDir.Right)
                    {
                        // Snap ends: Right to the rightmost point, Left to the leftmost, Down to
                        // the bottom and Up to the top.
                        iconTransform.localPosition = HoriPositions[3];
                    }
                    else if (plant.dir == PuzzleScene.PuzzleDir.Left)
                    {
                        iconTransform.localPosition = HoriPositions[0];
                    }
                    else if (plant.dir == PuzzleScene.PuzzleDir.Down)
                    {
                        iconTransform.localPosition = VertPositions[0];
                    }
                    else if (plant.dir == PuzzleScene.PuzzleDir.Up)
                    {
                        iconTransform.localPosition = VertPositions[3];
                    }
                }
                iconTransform.GetComponent<Animator>().SetTrigger("Jump");
                // The fill is (4 - HitPoint) / 3, so hit points 4, 3 and 1 give 0, one third and
                // full.
                progress.DOFillAmount((4 - plant.HitPoint) / 3f, MoveDuration);
                mLastIndex = index;
            }
        }
    }

    protected override void ResetSize()
    {
        RectTransform rect = transform as RectTransform;
        TransformUtility.FullInGridCell(rect);
        // The pivot moves to bottom-centre and the rect is raised 25 units, so the plant stands up
        // out of its cell.
        rect.pivot = new Vector2(0.5f, 0f);
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + 25f);
    }
}
