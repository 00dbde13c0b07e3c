using UnityEngine;

/// <summary>
/// View of a collection piece (spice). While it is on the board the level counts it among its
/// collections, which holds back the spawning of the next one.
/// </summary>
public class GamePuzzleNodeSpice : GamePuzzleNode
{
    public override void Reset()
    {
        base.Reset();
        if (NodeInstance != null)
        {
            GameMain.Instance.Level.AddCollection(this);
        }
    }

    public override void Kill()
    {
        // Removed before base.Kill, which unloads this view back to the pool.
        GameMain.Instance.Level.RemoveCollection(this);
        base.Kill();
    }
}
