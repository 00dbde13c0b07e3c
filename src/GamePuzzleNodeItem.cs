/*
 * Base for item nodes. It holds their pop and unlock delays and exposes the logic node as a
 * PuzzleItemNodeInstance.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeItem : GamePuzzleNode
{
    [SerializeField]
    protected float DelayToPop;
    public float DelayByBlock = 0.05f;
    [SerializeField]
    protected float UnlockDelay = 0.6f;

    /// <summary>
    /// Null when the logic node is not a PuzzleItemNodeInstance.
    /// </summary>
    protected PuzzleItemNodeInstance ItemNode
    {
        get { return NodeInstance as PuzzleItemNodeInstance; }
    }

    public override void DoInit(Callback cb)
    {
        base.DoInit(cb);
    }
}
