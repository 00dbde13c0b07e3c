/*
 * Handles a wrapped node that opens in two stages. A pop above one hit point removes a point,
 * shows the Cloth object, plays the open sound and returns to idle. The final pop removes the
 * gift, puts an item node of the same colour and item type into its block, and reports that item
 * to the level's spawner count. Update picks the sprite from the hit points and the item type.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeGift : GamePuzzleNode
{
    [SerializeField]
    private Sprite Level2;
    [SerializeField]
    private Sprite[] Level1;
    [SerializeField]
    private string FXOpen2;
    [SerializeField]
    private string SFXOpen2Name;

    public GameObject Cloth;


    const float DelayOfChange = 0.6f;


    public override void Reset()
    {
        base.Reset();
        Cloth.SetActive(false);
    }

    public override void DoPop()
    {

        if (NodeInstance.HitPoint > 1)
        {
            Cloth.SetActive(true);
            NodeInstance.DoDamage(1);

            FSM.DoIdle();

            GameSoundManager.Instance.PlaySFX(SFXOpen2Name);
        }
        else
        {
            // The block and the node are kept in locals because base.DoPop runs before they are
            // used again.
            PuzzleNodeInstance.NodeValue value = NodeInstance.Value;
            PuzzleBlockInstance block = NodeInstance.StayingBlock;
            PuzzleNodeInstance node = NodeInstance;
            base.DoPop();
            block.Stay(node);
            
            PuzzleNodeInstance.NodeKey newKey = new PuzzleNodeInstance.NodeKey();
            newKey.Prop.Type = PuzzleNodeInstance.NodeType.Item;
            newKey.Prop.Value = node.Value;
            newKey.Prop.Item = node.Item;
            if (newKey.Prop.Item == PuzzleNodeInstance.ItemType.HV1)
            {
                // HV1 becomes H1 or V1 with equal chance, since the integer Random.Range(0, 2)
                // returns 0 or 1.
                newKey.Prop.Item = Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1;
            }
            newKey.Force = true;

            block.ExecuteKey(newKey);

            GameMain.Instance.Level.TryToIncreaseSpawnerCount(1, newKey.Prop);
        }

    }

    protected override void Update()
    {
        base.Update();

        if (NodeInstance.HitPoint > 1)
        {
            GetComponent<Image>().sprite = Level2;
        }
        else
        {
            // Level1 needs at least three sprites: index 1 for Area3, index 2 for All and index 0
            // for any other item.
            if(NodeInstance.Item == PuzzleNodeInstance.ItemType.Area3)
            {
                GetComponent<Image>().sprite = Level1[1];
            }
            else if (NodeInstance.Item == PuzzleNodeInstance.ItemType.All)
            {
                GetComponent<Image>().sprite = Level1[2];
            }
            else
            {
                GetComponent<Image>().sprite = Level1[0];
            }
        }
    }
}
