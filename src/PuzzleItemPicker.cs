/*
 * Base behaviour for a puzzle-item button that the player uses by picking a node. The click
 * handler wired in Awake does one of two things. It cancels this item's active pick, or, when no
 * item is current, it checks ItemCanUse and ItemAmountEnough before calling StartPick. StartPick
 * raises a top-info event, moves the canvas to the "PopUpMenu" sorting layer, calls DoPick and
 * plays the particle. CancelPick and PickEnd reverse this and call GameMain.EndPicking. The static
 * smCurrentItem, shared by every picker, marks the item that is picking; subclasses override
 * DoPick, OnPickNode and the check methods.
 */
using UnityEngine;
using PelviRio;
using System;

public class PuzzleItemPicker : MonoBehaviour, GameMain.ScreenPicker {

    /// <summary>
    /// Shared by all pickers. DoPick sets it; PickEnd and the cancel path of the click handler
    /// clear it. While it is non-null, no other button starts a pick.
    /// </summary>
    protected static PuzzleItemPicker smCurrentItem;

    [SerializeField]
    UIGameTopInfo.UITopInfoEvent.Type TopUIInfo;

    [SerializeField]
    protected string ItemInfoText;

    [SerializeField]
    protected string ItemTitleText;

    [SerializeField]
    protected Sprite Icon;

    protected ParticleSystem mParticle;

    protected int mUsedCount;

    [SerializeField]
    protected int UseLimit = 1;

    protected virtual void Awake()
    {
        UnityEngine.UI.Button btn = GetComponent<UnityEngine.UI.Button>();
        btn.onClick.AddListener(delegate()
        {
            if (GameMain.Instance.CanPlayerClick())
            {
                // A second click on the item that is already picking cancels it, unless a tutorial
                // is running.
                if (GameMain.Instance.IsPicking() && (PuzzleItemPicker.smCurrentItem == this))
                {
                    // game tutorial is on -> prevent itempickeritem close until tutorial is done
                    if (GameTutorialManager.Instance.RunTutorial == true)
                    {
                        return;
                    }

                    CancelPick();
                    PuzzleItemPicker.smCurrentItem = null;
                    return;
                }

                if (PuzzleItemPicker.smCurrentItem == null)
                {
                    if (!ItemCanUse())
                    {
                        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.defaultButtonInvalidSoundName);
                        return;
                    }

                    if (!ItemAmountEnough())
                    {
                        ShowOutOfStock();
                        return;
                    }
                    
                    StartPick();
                }
            }
        });

        // Looked up once here and then played or stopped by StartPick, CancelPick and PickEnd, so
        // the button is expected to have a child ParticleSystem.
        mParticle = GetComponentInChildren<ParticleSystem>();
    }

    /// <summary>
    /// Runs on GameResetEvent (subscribed in OnEnable): re-enables the Button and sets mUsedCount
    /// back to zero.
    /// </summary>
    public void Reset(GameMain.GameResetEvent e)
    {
		GetComponent<UnityEngine.UI.Button> ().enabled = true;
        mUsedCount = 0;
    }

    public virtual bool ItemAmountEnough()
    {
        return true;
    }

    public virtual void ShowOutOfStock()
    {   
        
    }

    public virtual bool ItemCanUse()
    {
        return true;
    }

    void OnEnable()
    {
        PelviRio.CitrusEventManager.instance.AddListener<GameMain.GameResetEvent>(Reset);
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<GameMain.GameResetEvent>(Reset);
    }

    /// <summary>
    /// Default handling of a chosen node: ends the pick and accepts the node; subclasses return
    /// false to refuse one.
    /// </summary>
    public virtual bool OnPickNode(PuzzleNodeInstance node)
    {
        PickEnd();
        return true;
    }

    public virtual bool DarkOnPanOrNode()
    {
        return true;
    }

    /// <summary>
    /// Differs from CancelPick only by also clearing smCurrentItem; it runs after a node has been
    /// accepted.
    /// </summary>
    protected void PickEnd()
    {
		gameObject.GetComponent<Canvas> ().sortingLayerName = "Pan";
        PelviRio.CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(false, UIGameTopInfo.UITopInfoEvent.Type.None, null, null));
        GameMain.Instance.EndPicking(this);
        mParticle.Stop();
        PuzzleItemPicker.smCurrentItem = null;
    }
    
    public void StartPick()
    {
        // Checked again here because StartPick is public and is also called from outside the click
        // handler.
        if (GameMain.Instance.CanPlayerClick())
        {
            GameTutorialMain.Instance.CheckIsTutorialBtn(1);

            PelviRio.CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(true, TopUIInfo, ItemInfoText, Icon, ItemTitleText));
            gameObject.GetComponent<Canvas>().sortingLayerName = "PopUpMenu";
            DoPick();
            mParticle.Play();
        }
    }

    /// <summary>
    /// Leaves smCurrentItem set; callers that cancel clear it themselves, as the click handler
    /// does.
    /// </summary>
    public virtual void CancelPick()
    {
        PelviRio.CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(false, UIGameTopInfo.UITopInfoEvent.Type.None, null, null));
		gameObject.GetComponent<Canvas> ().sortingLayerName = "Pan";
        GameMain.Instance.EndPicking(this);
        mParticle.Stop();
    }

    /// <summary>
    /// Only an item that picks becomes the current one; one that acts at once leaves none.
    /// </summary>
    public virtual void DoPick()
    {
        GameMain.Instance.StartPicking(this);
        PuzzleItemPicker.smCurrentItem = this;
    }
}
