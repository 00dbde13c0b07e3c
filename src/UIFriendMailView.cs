/*
 * Shows the friend request mailbox. On enable and on each UpdateMailEvent, UpdateView switches
 * between the empty and non-empty groups and, when requests exist, fills the grid with UIMailItem
 * cells built from RequestsList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIFriendMailView : MonoBehaviour {

    public GameObject nonEmptyGroup;
    public GameObject emptyGroup;

    public GameObject mailItemPrefab;
    public Transform grid;


    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update()
    {

	}
    void OnEnable()
    {
        UpdateView();
        PelviRio.CitrusEventManager.instance.AddListener<UpdateMailEvent>(this.OnUpdateMailEvent);
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<UpdateMailEvent>(this.OnUpdateMailEvent);
    }

    /// <summary>
    /// Refreshes in place while the panel is enabled; OnDisable removes the listener.
    /// </summary>
    void OnUpdateMailEvent(UpdateMailEvent e)
    {
        UpdateView();
    }

    void UpdateView()
    {
        bool bEmpty = UserSocialManager.Instance.SocialSave.RequestsList.Count == 0;

        UpdateGroup(bEmpty);
        if(!bEmpty)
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
        // Cells are matched to requests by list index; existing children are reactivated and
        // reused, and missing ones are instantiated.
        int count = grid.childCount;

        int read = UserSocialManager.Instance.SocialSave.RequestsList.Count;

        List<object> obj = new List<object>();
        for (int i = 0 ; i < read ; i++)
        {
            object tutObj = UserSocialManager.Instance.SocialSave.RequestsList[i];
            Dictionary<string, object> dict = tutObj as Dictionary<string, object>;
            // Entries without a from key are deleted on the server via DeleteMessage and queued
            // for removal instead of being shown.
            if (!dict.ContainsKey("from"))
            {
                string readID = dict["id"] as string;
                PelviRio.Singleton<NetworkHost>.Instance.DeleteMessage(readID, false);

                obj.Add(tutObj);
                continue;
            }

            UIMailItem cell = null;

            if (i < count)
            {
                cell = grid.GetChild(i).GetComponent<UIMailItem>();
                cell.gameObject.SetActive(true);
            }
            else
            {
                GameObject result = GameObject.Instantiate(mailItemPrefab) as GameObject;
                TransformUtility.SetParent(result.transform, grid, false);
                cell = result.GetComponent<UIMailItem>();
            }
            cell.UpdateInformation(tutObj);
        }

        // Removal waits until after the loop because removing inside it would shift later indexes
        // under i.
        for (int i = 0; i < obj.Count; i++)
        {
            UserSocialManager.Instance.SocialSave.RequestsList.Remove(obj[i]);
            
        }
        obj.Clear();

        // read was taken before the removals, so children from that original count onward are
        // hidden, e.g. 4 requests and 6 cells hides children 4 and 5.
        for (int i = read; i < count; i++)
        {
            grid.GetChild(i).gameObject.SetActive(false);
        }





    }


}
