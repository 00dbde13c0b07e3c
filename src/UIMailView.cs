/*
 * Shows the mail list built from the pending social requests, switching between an empty
 * placeholder and a grid of rows. On enable and on every UpdateMailEvent it rereads the shared
 * request list. Grid children are reused by index, and new rows are instantiated only past the
 * existing child count. Requests with no sender are deleted through the network host and then
 * dropped from the local list once the pass ends. When the view closes in the main menu scene, the
 * menu's post-close coroutine is started.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;
using JsonFx.Json;

/// <summary>
/// 信件介面。
/// </summary>
public class UIMailView : UIMoveAnimationView
{
    public GameObject nonEmptyGroup;
    public GameObject emptyGroup;
    public GameObject mailItemPrefab;
    public Transform grid;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        UpdateView();

        // Added after the first refresh and removed again in OnDisable, so events redraw the view
        // only while it is shown.
        CitrusEventManager.instance.AddListener<UpdateMailEvent>(OnUpdateMailEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<UpdateMailEvent>(OnUpdateMailEvent);
    }

    private void OnUpdateMailEvent(UpdateMailEvent e)
    {
        UpdateView();
    }

    void UpdateView()
    {
        // The group toggle and the grid pass read the same shared list, so UpdateGrid is never
        // reached with an empty list.
        bool bEmpty = UserSocialManager.Instance.SocialSave.RequestsList.Count == 0;
        UpdateGroup(bEmpty);
        if (!bEmpty)
        {
            UpdateGrid();
        }
    }

    public void UpdateGroup(bool bEmpty)
    {
        nonEmptyGroup.SetActive(!bEmpty);
        emptyGroup.SetActive(bEmpty);
    }

    void UpdateGrid()
    {
        int GridChildCount = grid.childCount;
        int RequestCount = UserSocialManager.Instance.SocialSave.RequestsList.Count;

        // Removals wait until the loop ends: the loop reads items by index up to the count taken
        // before it, and removing inside it would shift the later items.
        List<object> deleteRequests = new List<object>();

        for (int i = 0; i < RequestCount; i++)
        {
            object Requests = UserSocialManager.Instance.SocialSave.RequestsList[i];
            Dictionary<string, object> data = Requests as Dictionary<string, object>;

            // A request without "from" is deleted on the server and queued for local removal. Its
            // row index is skipped, and an existing child at that index is hidden.
            if (!data.ContainsKey("from"))
            {
                string requestId = data["id"] as string;
                Singleton<NetworkHost>.Instance.DeleteMessage(requestId);
                deleteRequests.Add(Requests);
                if (i < GridChildCount)
                {
                    grid.GetChild(i).gameObject.SetActive(false);
                }
                continue;
            }

            UIMailItem mailItem = null;
            if (i < GridChildCount)
            {
                // 重複利用之前的。
                mailItem = grid.GetChild(i).GetComponent<UIMailItem>();
                mailItem.gameObject.SetActive(true);
            }
            else
            {
                // 創造新的。
                GameObject newMailItem = GameObject.Instantiate(mailItemPrefab);
                TransformUtility.SetParent(newMailItem.transform, grid, false);
                mailItem = newMailItem.GetComponent<UIMailItem>();
            }

            mailItem.UpdateInformation(Requests);
        }

        for (int i = 0; i < deleteRequests.Count; i++)
        {
            UserSocialManager.Instance.SocialSave.RequestsList.Remove(deleteRequests[i]);
        }
        deleteRequests.Clear();

        // Children past the request count, left over from a longer earlier list, are hidden rather
        // than destroyed so a later refresh can reuse them.
        for (int i = RequestCount; i < GridChildCount; i++)
        {
            grid.GetChild(i).gameObject.SetActive(false);
        }
    }

    public override void PostClose()
    {
        base.PostClose();
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            // The coroutine is started on the menu's own component, so it does not depend on this
            // view staying active after it closes.
            GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose());
        }
    }
}
