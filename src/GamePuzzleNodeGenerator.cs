/*
 * A puzzle node that feeds new nodes into the block it rests on: while it is there the block may
 * generate nodes and uses this node's Value as its drop set id, and both are switched off while it
 * moves. Its sprite shows the remaining hit points in three bands. Its normal pop is suppressed
 * until hit points reach zero.
 */
using UnityEngine;
using UnityEngine.UI;
public class GamePuzzleNodeGenerator : GamePuzzleNode
{
    [SerializeField]
    Sprite[] StatusList;
    int MaxCount;

    public override void Reset()
    {
        base.Reset();
        // Hit points at reset become the reference for the display bands.
        MaxCount = NodeInstance.HitPoint;
    }
    protected override void PostUpdate()
    {
        base.PostUpdate();
        if (MaxCount > 0)
        {
            int current = NodeInstance.HitPoint;
            UIUtility.SetText(transform, current.ToString());
            // Splits hit points into thirds of MaxCount + 1. With MaxCount 5 the divisor is 2, so
            // 5 maps to index 2, 3 to 1 and 1 to 0.
            int index = (int)(current / ((MaxCount + 1) / 3f));
            GetComponent<Image>().sprite = StatusList[index];
        }
    }

    /// <summary>
    /// Left empty so outside pop requests do nothing; Update calls the base pop instead once its
    /// conditions hold.
    /// </summary>
    public override void DoPop()
    {

    }

    protected override void Update()
    {
        base.Update();
        // GetComponentsInChildren includes this node itself, so a length of 1 means no other node
        // is nested under it.
        GamePuzzleNode[] children = GetComponentsInChildren<GamePuzzleNode>();
        if (NodeInstance != null && NodeInstance.HitPoint == 0 && children.Length == 1 && FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Popping))
            base.DoPop();
    }

    protected override void ResetSize()
    {
        ((RectTransform)transform).pivot = new Vector2(0.5f, 0);
        TransformUtility.FullInGridCell((RectTransform)transform);
        ((RectTransform)transform).sizeDelta = new Vector2(2, 50);
        ((RectTransform)transform).anchoredPosition = new Vector2(0, 10);
        transform.localPosition = Vector3.up * 10;
    }

    public override void OnMoveStart()
    {
        base.OnMoveStart();
        // While the node moves, the block stops generating and its drop set id is cleared to -1;
        // the two methods below restore both.
        NodeInstance.StayingBlock.CanGenerateNewNode = false;
        NodeInstance.StayingBlock.SceneBlock.DropSetId = -1;
    }

    public override void OnMoveDone()
    {
        base.OnMoveDone();
        NodeInstance.StayingBlock.CanGenerateNewNode = true;
        NodeInstance.StayingBlock.SceneBlock.DropSetId = (int)NodeInstance.Value;
    }

    public override void OnLoadToScene()
    {
        base.OnLoadToScene();
        NodeInstance.StayingBlock.CanGenerateNewNode = true;
        NodeInstance.StayingBlock.SceneBlock.DropSetId = (int)NodeInstance.Value;
    }
}
