/*
 * Hit-point node driven by an animator. Each non-final pop plays a sound and an animator trigger
 * chosen by the remaining hit points, plus an optional hit effect, then returns to idle.
 */
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

// 字型块
public class GamePuzzleNodeDropCake : GamePuzzleNode
{
    public Animator mAnimator;
    /// <summary>
    /// 各种被消除的音效
    /// </summary>
    public string[] mPopSFXName;
    public string mHitEffect;

    public GamePuzzleNodeDropCake()
    {

    }

    public override void Reset()
    {
        base.Reset();
        // The Image is hidden, leaving the animator's visuals. The idle clip starts at a random
        // point so several of these nodes do not animate in step.
        var image = GetComponent<Image>();
        image.enabled = false;
        mAnimator.Play("Dropcake_1_Idle", 0, UnityEngine.Random.Range(0f, 1f));
    }

    public override void DoPop()
    {
        if (NodeInstance.HitPoint == 0)
        {
            base.DoPop();
        }
        else
        {
            // Hit points pick both the sound and the trigger: 2 gives mPopSFXName[1] and
            // "Eliminate_2".
            Singleton<GameSoundManager>.Instance.PlaySFX(mPopSFXName[NodeInstance.HitPoint - 1]);
            mAnimator.SetTrigger("Eliminate_" + NodeInstance.HitPoint.ToString());
            FSM.DoIdle();
            // The hit effect is optional and plays half a block above the node.
            if (!string.IsNullOrEmpty(mHitEffect))
            {
                Vector3 pos = transform.parent.TransformPoint(transform.localPosition + new Vector3(0f, 0.5f * GameMain.Instance.GetBlockSize().y, 0f));
                GameUtility.PlayPooledAuto(mHitEffect, GameMain.Instance.GetPopEffLayer(mHitEffect), pos, Vector3.one, Quaternion.identity, null, 1f);
            }
        }

    }

    protected override void ResetSize()
    {
        (transform as RectTransform).pivot = new Vector2(0.5f, 0);
        TransformUtility.FullInGridCell(transform as RectTransform);
        (transform as RectTransform).sizeDelta = new Vector2(2f, 50f);
    }
}
