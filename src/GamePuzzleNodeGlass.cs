/*
 * Shows a coloured liquid node. Reset tints its two water images and its light image from the
 * node's colour value and names its popping effect after that colour. Each pan-finish event plays
 * the Shake2 animation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using PelviRio;

public class GamePuzzleNodeGlass : GamePuzzleNode
{
    public Image water1, water2, light;
    public Animator anim;

    /// <summary>
    /// Because it listens only while enabled, a disabled node gets no pan events, and OnDisable
    /// removes the same handler.
    /// </summary>
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<PanFinishMovementEvent>(OnPanFinishMovementEvent);
    }
    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<PanFinishMovementEvent>(OnPanFinishMovementEvent);
    }

    /// <summary>
    /// Every enabled glass node reacts to each event, whatever its position.
    /// </summary>
    void OnPanFinishMovementEvent(PanFinishMovementEvent e)
    {
        anim.SetTrigger("Shake2");
    }

    public override void Reset()
    {
        base.Reset();
        // Clears any Shake2 trigger still pending from earlier use before the node is shown again.
        anim.ResetTrigger("Shake2");
        // For example, Blue gives "Fx_balloon_blue".
        PoppingEffName = "Fx_balloon_" + NodeInstance.Value.ToString().ToLower();
        // Any value not matched here keeps whatever colours the images already had.
        if (NodeInstance.Value == PuzzleNodeInstance.NodeValue.Blue)
        {
            water1.color = new Color32(186, 243, 255, 255);
            water2.color = new Color32(0, 240, 239, 255);
            light.color = new Color32(0, 22, 255, 255);
        }
        else if(NodeInstance.Value == PuzzleNodeInstance.NodeValue.Yellow)
        {
            water1.color = new Color32(248, 255, 122, 255);
            water2.color = new Color32(251, 255, 0, 255);
            light.color = new Color32(255, 111, 0, 255);
        }
        else if (NodeInstance.Value == PuzzleNodeInstance.NodeValue.Orange)
        {
            water1.color = new Color32(255, 224, 122, 255);
            water2.color = new Color32(255, 177, 10, 255);
            light.color = new Color32(255, 37, 0, 255);
        }
        else if (NodeInstance.Value == PuzzleNodeInstance.NodeValue.Green)
        {
            water1.color = new Color32(228, 255, 152, 255);
            water2.color = new Color32(126, 238, 19, 255);
            light.color = new Color32(8, 111, 0, 255);
        }
        else if (NodeInstance.Value == PuzzleNodeInstance.NodeValue.Purple)
        {
            water1.color = new Color32(234, 101, 255, 255);
            water2.color = new Color32(174, 14, 244, 255);
            light.color = new Color32(6, 4, 58, 255);
        }
        else if (NodeInstance.Value == PuzzleNodeInstance.NodeValue.Red)
        {
            water1.color = new Color32(255, 122, 125, 255);
            water2.color = new Color32(255, 10, 10, 255);
            light.color = new Color32(94, 0, 56, 255);
        }
    }
}
