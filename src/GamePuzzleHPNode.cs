/*
 * Node view that swaps its Image sprite when the node's hit points change. Reset records the
 * current HitPoint and sprite. PostUpdate compares against the recorded value after each base
 * update, refreshes the sprite and calls the OnHPDown hook on any change, up or down.
 */
using UnityEngine;

public class GamePuzzleHPNode : GamePuzzleNode
{
    public Sprite [] HPTextures;
    int mLastHP;

    public override void Reset()
    {
        base.Reset();

        mLastHP = NodeInstance.HitPoint;
        if (this.GetComponent<UnityEngine.UI.Image>().sprite != GetCurrentHPTexture())
        {
            this.GetComponent<UnityEngine.UI.Image>().sprite = GetCurrentHPTexture();
        }
    }

    protected virtual Sprite GetCurrentHPTexture()
    {
        // Returns the first texture regardless of HitPoint; with an empty array it keeps the
        // current sprite.
        return (HPTextures.Length > 0 ? HPTextures[0] : this.GetComponent<UnityEngine.UI.Image>().sprite);        
    }

    protected override void PostUpdate()
    {
        base.PostUpdate();

        if (mLastHP != NodeInstance.HitPoint)
        {
            mLastHP = NodeInstance.HitPoint;
            this.GetComponent<UnityEngine.UI.Image>().sprite = GetCurrentHPTexture();
            OnHPDown();
        }
    }

    protected virtual void OnHPDown()
    {
        
    }
}
