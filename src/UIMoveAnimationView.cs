/*
 * Base class for popups that animate in and out with DOTween. Show and Close slide the
 * enterAnimation object from x -1000 to 0 and then to 1000, or restart DOTweenAnimation tweens by
 * id. CommonPopupShow and CommonPopupClose do the same or use scale and move tweens, and despawn
 * the view to the pool when closing ends. Every show raises UpdatePopupLayerCount(1) and every
 * close -1, so shows and closes must come in pairs. The Mask image fades to 0.65 alpha on show and
 * back to zero on close, and the listed buttons are enabled only while shown. enterAnimation's
 * object needs at least two DOTweenAnimation components: the first is the enter tween, the second
 * the close tween.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;
using DG.Tweening;
using UnityEngine.UI;

public class UIMoveAnimationView : MonoBehaviourEx
{
    public DG.Tweening.DOTweenAnimation enterAnimation;
    public GameObject Mask;
    public List<Button> buttons;
    public RectTransform gridRect;
    public bool IsSmallBoard;

    public bool UseDefaultEnterTween = true;   // default ui enter animation
    public bool UseDefaultCloseTween = true;   // default ui close animation
    public float MaskMax = 0.8f;

    public Transform decoAnchor;
    public Transform innerDecoAnchor;
    private GameObject decoInstance;
    private GameObject innerDecoInstance;
    private DG.Tweening.DOTweenAnimation EnterTween;
    private DG.Tweening.DOTweenAnimation CloseTween;

    protected void RefreshDecoration()
    {
    }

    // This is for adding static popup views
    public static T LoadView<T>(string path, Transform parent) where T : UIMoveAnimationView
    {
        // Loads the prefab through GameAssetManager and instantiates it under parent. It then
        // resets local scale and position so the view sits centered at unit size.
        T inst = GameObject.Instantiate<T>(Singleton<GameAssetManager>.Instance.LoadAsset<T>(path), parent);
        inst.transform.localScale = Vector3.one;
        inst.transform.localPosition = Vector3.zero;
        return inst;
    }

    // This is for adding ui instantly, not using any controller
    public virtual void Show()
    {
        RefreshDecoration();

        // The popup layer count goes up before the object is activated.
        CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(1));
        gameObject.SetActive(true);

        if (EnterTween == null)
        {
            // Cached on first use. Fewer than two DOTweenAnimation components makes these index
            // lookups throw.
            EnterTween = enterAnimation.gameObject.GetComponents<DG.Tweening.DOTweenAnimation>()[0];
        }
        if (CloseTween == null)
        {
            CloseTween = enterAnimation.gameObject.GetComponents<DG.Tweening.DOTweenAnimation>()[1];
        }

        if (UseDefaultEnterTween)
        {
            // The view starts 1000 units to the left and slides to 0 in 0.3 s, with the global
            // enter ease or linear.
            enterAnimation.gameObject.transform.localPosition = new Vector3(-1000, 0, 0);
            var tweener = enterAnimation.gameObject.transform.DOLocalMoveX(0f, 0.3f);

            if (Singleton<FenberioGlobals>.Instance.defaultUIEnter != null)
            {
                tweener.SetEase(Singleton<FenberioGlobals>.Instance.defaultUIEnter);
            }
            else
            {
                tweener.SetEase(DG.Tweening.Ease.Linear);
            }

            // The inspector-set onPlay and onComplete events of the first tween are forwarded, so
            // they still fire although that component is not played.
            tweener.OnPlay(() =>
            {
                if (EnterTween.onPlay != null) 
                    EnterTween.onPlay.Invoke();
            });
            tweener.OnComplete(() =>
            {
                if (EnterTween.onComplete != null)
                    EnterTween.onComplete.Invoke();
            });
        }
        else
        {
            // Restarts the tweens with id "1" instead of sliding.
            enterAnimation.DORestartById("1");
        }


        if (IfShowOpenSound())
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.openSoundName);
        }

        if (Mask)
        {
            // Killing without completing stops a running fade, including the fade-out from Close
            // whose OnComplete would deactivate the Mask.
            Mask.GetComponent<Image>().DOKill(false);

            Mask.SetActive(true);
            Mask.GetComponent<Image>().DOFade(0.65f, 0.3f);
        }
        ToggleButtonActive(true);
	}

    public virtual void PostShow()
    {}

	public virtual void Close()
	{
        // The popup layer count goes down first.
        CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(-1));

        if (UseDefaultCloseTween)
        {
            // Slides to x 1000 in 0.3 s. Close never deactivates the object itself; PostClose does
            // that.
            var tweener = enterAnimation.gameObject.transform.DOLocalMoveX(1000f, 0.3f);
            if (Singleton<FenberioGlobals>.Instance.defaultUIClose != null)
            {
                tweener.SetEase(Singleton<FenberioGlobals>.Instance.defaultUIClose);
            }
            else
            {
                tweener.SetEase(DG.Tweening.Ease.Linear);
            }
            tweener.OnComplete(() =>
            {
                if (CloseTween.onComplete != null)
                    CloseTween.onComplete.Invoke();
                // Decorations are destroyed only after the slide finishes.
                RemoveAllDecos();
            });
        }
        else
        {
            enterAnimation.DORestartById("2");
        }

        if (Mask)
		{
            // The fade-out starts 0.2 s after closing, runs 0.3 s to alpha 0 and then deactivates
            // the Mask. The checks cover a Mask destroyed before the timer fires.
            Singleton<UnityTimer>.Instance.StartTimer(0.2f, delegate()
            {
                if (Mask != null)
                {
                    var img = Mask.GetComponent<Image>();
                    if (img != null)
                    {
                        img.DOKill(false);
                        img.DOFade(0f, 0.3f).OnComplete(delegate ()
                        {
                            Mask.SetActive(false);
                        });
                    }
                }
            });
		}
        // Buttons are disabled at once, while the close slide is still running.
        ToggleButtonActive(false);
    }

    /// <summary>
    /// Builds a sequence that plays tweener and a 0.3 s fade of gp to full alpha, both starting at
    /// time 0, using the global fade-in ease if one is set.
    /// </summary>
    private void AddShowTween(DG.Tweening.Tweener tweener, CanvasGroup gp)
    {
        var maskFade = DG.Tweening.DOTween.Sequence();
        maskFade.Append(tweener);
        DG.Tweening.Tweener maskFadeT = gp.DOFade(1f, 0.3f);
        if (PelviRio.Singleton<FenberioGlobals>.Instance.defaultUIFadeIn != null)
        {
            maskFadeT.SetEase(PelviRio.Singleton<FenberioGlobals>.Instance.defaultUIFadeIn);
        }
        maskFade.Insert(0.0f, maskFadeT);
    }

    /// <summary>
    /// Same as AddShowTween, but fades gp to zero with the global fade-out ease.
    /// </summary>
    private void AddHideTween(DG.Tweening.Tweener tweener, CanvasGroup gp)
    {
        var maskFade = DG.Tweening.DOTween.Sequence();
        maskFade.Append(tweener);

        DG.Tweening.Tweener maskFadeT = gp.DOFade(0.0f, 0.3f);
        if (PelviRio.Singleton<FenberioGlobals>.Instance.defaultUIFadeOut != null)
        {
            maskFadeT.SetEase(PelviRio.Singleton<FenberioGlobals>.Instance.defaultUIFadeOut);
        }
        maskFade.Insert(0.0f, maskFadeT);
    }

    public virtual void PostClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Scrolls gridRect back to the top (y 0) and keeps its x.
    /// </summary>
    public virtual void ResetGrid()
    {
        if (gridRect != null)
            gridRect.anchoredPosition = new Vector2(gridRect.anchoredPosition.x, 0f);
    }

    #region ReScale popup animation
    /// <summary>
    /// bNoFade turns the Mask on without fading it, so it keeps its current alpha. onClosed is kept
    /// until the next CommonPopupClose.
    /// </summary>
    public virtual void CommonPopupShow(bool bNoFade = false, PelviRio.Callback onClosed = null)
    {
        RefreshDecoration();

        PelviRio.CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(1));
        if (Mask)
        {
            Mask.GetComponent<Image>().DOKill(false);

            Mask.SetActive(true);
            if (!bNoFade)
            {
                Mask.GetComponent<Image>().DOFade(0.65f, 0.3f);
            }
        }

        Tweener tweener = null;

        if (EnterTween == null)
        {
            EnterTween = enterAnimation.gameObject.GetComponents<DG.Tweening.DOTweenAnimation>()[0];
        }
        if (CloseTween == null)
        {
            CloseTween = enterAnimation.gameObject.GetComponents<DG.Tweening.DOTweenAnimation>()[1];
        }

        if (UseDefaultEnterTween)
        {
            enterAnimation.gameObject.transform.localPosition = new Vector3(-1000, 0, 0);
            tweener = enterAnimation.gameObject.transform.DOLocalMoveX(0f, 0.3f);

            if (Singleton<FenberioGlobals>.Instance.defaultUIEnter != null)
            {
                tweener.SetEase(Singleton<FenberioGlobals>.Instance.defaultUIEnter);
            }
            else
            {
                tweener.SetEase(DG.Tweening.Ease.Linear);
            }
        }
        else
        {
            // The non-default path runs a 0.45 s scale tween using the first DOTweenAnimation's
            // easeCurve.
            tweener = enterAnimation.gameObject.transform.DOScale(new Vector3(0, 0, -2000), 0.45f);
            tweener.SetEase(EnterTween.easeCurve);
        }

        // Unlike Show, the forwarding is attached on both branches.
        tweener.OnPlay(() =>
        {
            if (EnterTween.onPlay != null)
                EnterTween.onPlay.Invoke();
        });
        tweener.OnComplete(() =>
        {
            if (EnterTween.onComplete != null)
                EnterTween.onComplete.Invoke();
        });

        if (IfShowOpenSound())
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.openSoundName);
        }

        ToggleButtonActive(true);

        // Replaces any earlier callback.
        mOnClosed = onClosed;
    }

    private Callback mOnClosed;

    public virtual void CommonPopupClose()
    {
        CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(-1));

        if (Mask)
        {
            // Unlike Close, the Mask is not null-checked when the timer fires.
            Singleton<UnityTimer>.Instance.StartTimer(0.2f, delegate ()
            {
                Mask.GetComponent<Image>().DOKill(false);
                Mask.GetComponent<Image>().DOFade(0f, 0.3f).OnComplete(delegate ()
                {
                    Mask.SetActive(false);
                });
            });

        }

        Tweener tweener = null;

        if (UseDefaultCloseTween)
        {
            tweener = enterAnimation.gameObject.transform.DOLocalMoveX(1000f, 0.3f);
            if (Singleton<FenberioGlobals>.Instance.defaultUIClose != null)
            {
                tweener.SetEase(Singleton<FenberioGlobals>.Instance.defaultUIClose);
            }
            else
            {
                tweener.SetEase(DG.Tweening.Ease.Linear);
            }
        }
        else
        {
            // The non-default close moves the view up to y 1800 in 0.45 s with the second tween's
            // easeCurve.
            tweener = enterAnimation.gameObject.transform.DOLocalMove(new Vector3(0, 1800, -1000), 0.45f);
            tweener.SetEase(CloseTween.easeCurve);
        }

        tweener.OnComplete(() =>
        {
            if (CloseTween.onComplete != null)
                CloseTween.onComplete.Invoke();
            RemoveAllDecos();

            // The whole view goes back to the pool once its animation ends, so it is meant to be
            // spawned by PoolManager.
            PoolManager.Despawn(transform);
        });

        ToggleButtonActive(false);

        // The callback runs right away, before the close animation ends. It is not cleared, so it
        // runs again on a later close unless CommonPopupShow replaces it.
        if (mOnClosed != null)
        {
            mOnClosed.Invoke();
        }
    }

    /// <summary>
    /// Destroys whichever decoration instances exist and clears both fields; runs when a close
    /// animation completes.
    /// </summary>
    private void RemoveAllDecos()
    {
        if (decoInstance != null)
        {
            Destroy(decoInstance);
            decoInstance = null;
        }
        if (innerDecoInstance != null)
        {
            Destroy(innerDecoInstance);
            innerDecoInstance = null;
        }
    }
    #endregion

    /// <summary>
    /// Subclasses return false to close silently.
    /// </summary>
    virtual public bool IfShowOpenSound()
    {
        return true;
    }

    public virtual void ToggleButtonActive(bool bActive)
    {
        // A null list or null entries are skipped.
        for (int i = 0; buttons != null && i < buttons.Count; i++)
        {
            if (buttons[i] != null)
                buttons[i].enabled = bActive;
        }
    }
}
