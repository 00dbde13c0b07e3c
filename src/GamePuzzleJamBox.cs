/*
 * Jam box node view whose sprite is picked by using the generated key's BombLife directly as an
 * index into boxSprites, with some values drawn mirrored. On pop, any child jam-state object is
 * moved to the default pop effect layer, keeping its world position, before the base pop runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PelviRio;

public class GamePuzzleJamBox : GamePuzzleNode
{
    public Image boxImage;
    public List<Sprite> boxSprites;

    public override void Reset()
    {
        base.Reset();
        // BombLife 3, 8, 10, 12, 14 and 16 are mirrored horizontally with x scale -1; every other
        // value uses normal scale.
        switch (this.NodeInstance.GeneratedKey.Prop.BombLife)
        {
            case 3:
            case 8:
            case 10:
            case 12:
            case 14:
            case 16:
                boxImage.rectTransform.localScale = new Vector3(-1, 1, 1);
                break;
            default:
                boxImage.rectTransform.localScale = Vector3.one;
                break;
        }

        // BombLife must be a valid index into boxSprites.
        boxImage.sprite = this.boxSprites[this.NodeInstance.GeneratedKey.Prop.BombLife];
    }

    public override void DoPop()
    {
        var jam = GetComponentInChildren<GamePuzzleStateJam>();
        if (jam != null)
        {
            // Reparented first, so it is no longer a child of this box when the base pop runs.
            jam.transform.SetParent(GameMain.Instance.GetPopEffLayer("default"), true);
        }
        base.DoPop();
    }
}
