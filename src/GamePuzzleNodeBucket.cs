/*
 * Three-hit-point node with a fill bar. At zero hit points it waits 0.5 s, then spawns three combo
 * nodes through Update and refills to three.
 */
using PelviRio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GamePuzzleNodeBucket : GamePuzzleHPNode
{
    [SerializeField]
    private Image BarBottom;
    [SerializeField]
    private Image BarTop;
    [SerializeField]
    private List<Sprite> Bottoms;
    [SerializeField]
    private List<Sprite> Tops;

    private int mToPie = 0;

    /// <summary>
    /// Also sets the bar fill to 1 - HP/3: 3 gives 0, 1 gives about 0.67. Hit points outside 0–3
    /// use texture 0.
    /// </summary>
    protected override Sprite GetCurrentHPTexture()
    {
        float amount = 1.0f - (NodeInstance.HitPoint / 3f);
        BarTop.fillAmount = amount;
        switch (NodeInstance.HitPoint)
        {
            case 0:
                return HPTextures[0];
            case 1:
                return HPTextures[1];
            case 2:
                return HPTextures[2];
            case 3:
                return HPTextures[3];
            default:
                return HPTextures[0];
        }
    }

    public override void Reset()
    {
        base.Reset();

        // NodeInstance.Value cast to int picks both bar sprites, so both lists need an entry for
        // each value used.
        int value = (int)NodeInstance.Value;
        BarBottom.sprite = Bottoms[value];

        BarTop.sprite = Tops[value];
    }

    protected override void ResetSize()
    {

        base.ResetSize();
        ((RectTransform)transform).sizeDelta = Vector2.zero;
    }

    public override void DoPop()
    {
        // Stays out of idle at zero hit points; Update returns it to idle only once every combo
        // node is placed.
        NodeInstance.DoDamage(1);
        if (NodeInstance.HitPoint == 0)
        {
            UnityTimer.Start(GameMain.Instance, 0.5f, () =>
            {
                Singleton<GameSoundManager>.Instance.PlaySFX(SFXEliminatingName);
                mToPie += 3;
            });
        }
        else
        {
            FSM.DoIdle();
        }

    }

    protected override void Update()
    {
        base.Update();

        // Spawns combo nodes until none are owed or one fails. On failure the rest stay in mToPie
        // and are retried on the next frame.
        if (mToPie > 0)
        {
            bool success = false;
            do
            {
                success = GamePuzzleComboNode.RandomAComboNode(NodeInstance.StayingBlock.SceneBlock, PuzzleNodeInstance.NodeValue.None, NodeInstance.Value, GamePuzzleComboNode.RandomType.None);
                if (success)
                {
                    mToPie--;
                }
            } while (mToPie > 0 && success != false);
            if (mToPie == 0)
            {
                NodeInstance.HitPoint = 3;
                FSM.DoIdle();
            }

        }

    }
}
