/*
 * Item menu controller: shows an item's detail view, and the view's confirm action, wired in
 * Awake, removes one of that item through UserItemManager.
 */
using UnityEngine;
using UnityEngine.UI;

using PelviRio;
public class GameItemMain : MonoBehaviourEx
{
    private static GameItemMain sSelf;
    public static GameItemMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = GameObject.FindObjectOfType(typeof(GameItemMain)) as GameItemMain;
            }
            return sSelf;
        }
    }
    public UIItemDetailView detailView;
    void Awake()
    {
        detailView.SetConfirm(OnUseItem);
    }
    public void GoToMainMenu()
    {
        UILoadLevelManager.LoadMainMenu();
    }

    public void ShowItemDetail(int itemId, string name, string detail, bool canUse)
    {
        detailView.Show(itemId, name, detail, canUse);
    }
    public void OnUseItem(int itemId)
    {
        // Each confirm asks to remove a single unit of the item.
        UserItemManager.Instance.TryRemoveItem(itemId, 1);
    }
}
