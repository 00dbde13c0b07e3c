/*
 * One row of the friend list. SetFriend stores the friend's id and rank, shows the Facebook mark
 * and rank, and fills the name, stars, progress and activity fields. A null friend hides the row's
 * first child. SetSelect shows or hides the select button. Each press toggles the check picture
 * and reports the friend's id to GameFriendMain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMenuFriendItem : MonoBehaviourEx
{
    public string udid;
    public int index;

    public Image img;

    public Transform fbImg;
    public Transform nameText;
    public Transform totalStarNum;
    public Transform mainLevel;
    public Transform activeTime;

    public GameObject selectBtn;
    public Transform aRank;
    public Transform bRank;
    public List<Sprite> rankPics;

    private bool isSelect;

    public void SetFriend(string id, FriendInfo friend, int rank, bool isFB = false)
    {
        udid = id;
        index = rank;

        fbImg.gameObject.SetActive(isFB);
        // The rank text goes to bRank.
        UIUtility.SetText(bRank, rank.ToString());

        SetFriendInfo(friend);
    }

    void SetFriendInfo(FriendInfo friend)
    {
        if (friend == null)
        {
            // Only the first child is hidden; the id and rank set just before stay stored.
            transform.GetChild(0).gameObject.SetActive(false);
            return;
        }

        transform.GetChild(0).gameObject.SetActive(true);

        UIUtility.SetText(nameText, friend.Name);
        UIUtility.SetText(totalStarNum, friend.TotalStar);
        UIUtility.SetText(mainLevel, friend.Progress);
        UIUtility.SetText(activeTime, friend.ActiveTime);
    }

    public void SetSelect(bool beginSelect)
    {
        selectBtn.SetActive(beginSelect);

        // Hiding the button hides the check picture, but isSelect keeps its value, so the next
        // press flips from that value.
        if (!beginSelect)
        {
            showCheckPic(false);
        }
    }

    public void OnSelectBtn()
    {
        isSelect = !isSelect;
        showCheckPic(isSelect);
        // Reported on every press, whether it selects or deselects.
        GameFriendMain.Instance.ChangeSelectFriend(udid);
    }

    void showCheckPic(bool show)
    {
        // The check picture is the first Image below the button itself, found even while inactive.
        foreach (Image pic in selectBtn.GetComponentsInChildren<Image>(true))
        {
            // GetComponentsInChildren also returns the button's own Image, which is skipped here.
            if (pic.gameObject != selectBtn)
            {
                pic.gameObject.SetActive(show);
                // Only the first such picture is toggled.
                break;
            }
        }
    }
}
