using UnityEngine;
using PelviRio;

public class UIKitchenRoom : MonoBehaviour
{
    public GameObject waiting;
    public GameObject creating;
    public GameObject locking;
    public GameObject storeFull;

    public Transform leftTime;
    public UnityEngine.UI.Image image;

    [HideInInspector]
    public int Id;

    [HideInInspector]
    public UIKitchen Kitchen;

    enum BlockStates
    {
        None,
        Creating,
        Waiting,
        StoreFull,
        Locking,
    }

    void Start()
    {
        // Rooms below the index held in UnlockKitchenInitNum have no unlock cost. From there on,
        // the cost for each room comes from UnlockKitchen1Cost + offset. For example, if
        // UnlockKitchenInitNum is 2, room 3 uses UnlockKitchen2Cost.
        int requireIndex = Id - GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.UnlockKitchenInitNum).Value;
        if (requireIndex >= 0)
        {
            int requireCount = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.UnlockKitchen1Cost + requireIndex).Value;
            UIUtility.SetText(locking.transform, "X " + requireCount);
        }
    }

    void Update()
    {

    }

    public void OnRecive()
    {
        if (!Kitchen.OnReceive(Id))
        {
            // Switches to the store-full state only when receiving is refused; a successful
            // receive leaves the state unchanged.
            SetBlockState(BlockStates.StoreFull);
        }
    }

    void SetBlockState(BlockStates state)
    {
        waiting.SetActive(state == BlockStates.Waiting);    // ready to receive
        creating.SetActive(state == BlockStates.Creating);  // cooking, wait to be created
        locking.SetActive(state == BlockStates.Locking);    // need unlock
        storeFull.SetActive(state == BlockStates.StoreFull);
    }

    public void OpenRecipeList()
    {
        GameKitchenMain.Instance.ActiveKitchen = Kitchen;
        GameKitchenMain.Instance.GoToRecipeListUI();
    }

    /// <summary>
    /// The next room to unlock is unlockIndex + 1, so at index 6 every one of the 7 rooms is
    /// already open. The cost is paid in love and removed before the unlock is requested.
    /// </summary>
    public void OnUnlockKitchen()
    {
        int unlockIndex = UserStatusManager.Instance.GetKitchenUnlockIndex();
        if (unlockIndex >= 6)
        {
            return;
        }

        int requireIndex = (unlockIndex + 1) - GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.UnlockKitchenInitNum).Value;
        if (requireIndex >= 0)
        {
            int requireCount = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.UnlockKitchen1Cost + requireIndex).Value;
            if (UserItemManager.Instance.TryRemoveItem(UserItemManager.loveId, requireCount))
            {
                int unlockID = unlockIndex + 1;
                UserStatusManager.Instance.TryToUnlockKitchenIndex(unlockID);
            }
            else
            {
                UIPopupPanel.Show("Hav't enough Love_Value!  " + requireCount);
            }
        }
    }

    public void OnCancelCooking()
    {
    }
}
