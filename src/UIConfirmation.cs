using UnityEngine;
using UnityEngine.UI;

using PelviRio;

/// <summary>
/// The pooled Yes/No popup ("ConfirmationView", "FreeClawMachineView"). Yes closes it and then
/// runs the callback; No only closes it. Both close with CommonPopupClose, back to the pool.
/// </summary>
public class UIConfirmation : UIMoveAnimationView
{
    public enum Type
    {
        Default,
        // Leaving the level gives up the free hammer; the warning is the view's own text.
        FreeHammer,
    }

    public Text message;
    public GameObject defaultGroup;
    public GameObject freeHammerGroup;
    public Button YesButton;
    public Button NoButton;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Listeners are cleared first so a reused view runs only the newest callback.
    /// </summary>
    public void SetupInformation(string info, Callback yesCallback, Type type)
    {
        message.text = info;
        defaultGroup.SetActive(type == Type.Default);
        freeHammerGroup.SetActive(type == Type.FreeHammer);

        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(() =>
        {
            CommonPopupClose();
            // The popup closes before the callback runs, so the callback may open another popup.
            yesCallback();
        });

        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(CommonPopupClose);
    }
}
