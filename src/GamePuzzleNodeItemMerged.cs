/*
 * Base for merged item nodes; it answers false to NeedSetRow and leaves loading to
 * GamePuzzleNodeItem.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;


public class GamePuzzleNodeItemMerged : GamePuzzleNodeItem
{
    protected override bool NeedSetRow() {
        return false;
    }

    public override void OnLoadToScene()
    {
        base.OnLoadToScene();
    }
}
