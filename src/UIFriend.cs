/*
 * Fills one friend row with score, rank badge, avatar and name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFriend : MonoBehaviourEx {

    public Image img;
    public Text nameText;

    public Text gameScore;

    public Transform aRank;
    public Transform bRank;

    public List<Sprite> rankPics;

	// Use this for initialization
	void Start () {
        
    }
	

    void SetFriendInfo(FriendInfo friend)
    {
        // A null friend leaves the previous avatar and name in place.
        if (friend != null)
        {
            img.sprite = UIUtilityManager.GetUserSprite(friend.Icon);
            nameText.text = friend.Name;
        }
    }

    public void SetFriend(string id, FriendInfo friend, string scoreNum, int rank)
    {
        this.gameScore.text = scoreNum;

        // Ranks 1 to rankPics.Count show the sprite at rank - 1 in aRank; other ranks show text in
        // bRank: the number below 30, "UnRanked" from 30 up. E.g. with 3 sprites, rank 2 uses
        // sprite 1, rank 5 shows "5" and rank 40 shows "UnRanked".
        bool bDisplayNum = rank <= rankPics.Count;

        aRank.gameObject.SetActive(bDisplayNum);
        bRank.gameObject.SetActive(!bDisplayNum);
        if (bDisplayNum)
        {
            
            UIUtility.SetImage(aRank, rankPics[rank - 1], false);
        }
        else
        {
            if(rank < 30)
                UIUtility.SetText(bRank, "" + rank);
            else
                UIUtility.SetText(bRank, "UnRanked");
        }
        SetFriendInfo(friend);
    }
}
