/*
 * Colour palette popup. It slides its bottom panel in with tween id 1 and out with tween id 2, and
 * reports either a picked node value or a cancel through the event manager. Picking and cancelling
 * both start the slide-out, and End destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using DG.Tweening;

public class UIPuzzlePallete : MonoBehaviour
{
    [SerializeField]
    private Button Close;

    [SerializeField]
    private string OnShowSFXName;

    public GameObject bottom;

    private DOTweenAnimation MoveInAnimation;
    private DOTweenAnimation MoveOutAnimation;

    private void Awake()
    {
        Close.onClick.AddListener(delegate
        {
            CitrusEventManager.instance.Raise(new PalleteCancelEvent());
            MoveOutAnimation.DORestartById("2");
        });
    }

    public void End()
    {
        Destroy(this.gameObject);
    }

    private void OnEnable()
    {
        if(MoveInAnimation == null)
        {
            // The first and second DOTweenAnimation on bottom are taken as move-in and move-out,
            // so their component order matters.
            MoveInAnimation = bottom.GetComponents<DOTweenAnimation>()[0];
        }
        if (MoveOutAnimation == null)
        {
            MoveOutAnimation = bottom.GetComponents<DOTweenAnimation>()[1];
        }

    }

    public void Show()
    {
        MoveInAnimation.DORestartById("1");
        Singleton<GameSoundManager>.Instance.PlaySFX(OnShowSFXName);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnColorPicked(PuzzleNodeInstance.NodeValue val)
    {
        // Picks on an inactive palette are dropped, so no event or slide-out follows a Hide.
        if (gameObject.activeSelf)
        {
            PalleteColorPickedEvent e = new PalleteColorPickedEvent();
            e.Value = val;
            CitrusEventManager.instance.Raise(e);

            MoveOutAnimation.DORestartById("2");
        }
    }

    public class PalleteColorPickedEvent : CitrusGameEvent
    {
        public PuzzleNodeInstance.NodeValue Value;
    }

    public class PalleteCancelEvent : CitrusGameEvent
    {
    }
}
