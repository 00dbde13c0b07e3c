/*
 * An item detail popup. Show fills in the name and text, stores the item id and shows confirm only
 * for usable items. OnConfirm passes that id to the callback set by SetConfirm, if there is one,
 * and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIItemDetailView : MonoBehaviourEx
{
    public Transform itemName;
    public Transform itemDetail;
    public Button confirmBtn;
    private int id;
    private bool canUse;
    private Callback<int> callback;

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(int itemId, string name, string detail, bool itemCanUse)
    {
        gameObject.SetActive(true);
        canUse = itemCanUse;
        id = itemId;
        UIUtility.SetText(itemName, name);
        UIUtility.SetText(itemDetail, detail);
        confirmBtn.gameObject.SetActive(canUse);
    }

    public void SetConfirm(Callback<int> cb)
    {
        callback = cb;
    }

    public void OnConfirm()
    {
        if (callback != null)
        {
            callback(id);
        }
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
