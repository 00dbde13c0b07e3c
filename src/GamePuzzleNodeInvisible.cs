/*
 * Hidden node that clears itself on honey updates: Reset makes its image fully transparent, and
 * each UpdateHoneyEvent pops it unless it still has a fence, honey or a sub owner.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeInvisible : GamePuzzleNode
{
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<UpdateHoneyEvent>(OnUpdateHoneyEvent);
    }
    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<UpdateHoneyEvent>(OnUpdateHoneyEvent);
    }

    void OnUpdateHoneyEvent(UpdateHoneyEvent e)
    {
        // The check runs on each event, so the node stays until both coverings are gone.
        if (!NodeInstance.HaveFenceOrHoney() && !NodeInstance.HaveSubOwner())
        {
            PuzzlePoppingMethod method = new PuzzlePoppingMethod(1, PuzzleNodeInstance.NodeValue.None, PuzzleNodeInstance.NodeType.None, PuzzlePoppingMethod.ElimitateType.None);
            NodeInstance.Pop(method);
        }
    }

    public override void Reset()
    {
        base.Reset();
        GetComponent<Image>().color = Color.clear;
    }
}
