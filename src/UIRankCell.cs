/*
 * Leaderboard row with three mutually exclusive layouts: another player, the current player, or a
 * prompt to connect Facebook. Each update activates the row and its chosen group and hides the
 * other two, so one row can be switched between layouts. Avatars are hidden first, and a
 * NetworkHost image coroutine is started only when a URL is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIRankCell : MonoBehaviour
{
    public GameObject otherGroup;
    public GameObject selfGroup;
    public GameObject connectGroup;
    public List<GameObject> rankBanners;

    public Image otherImage;
    public Text otherName;
    public Text otherSun;
    public Text otherRank;

    public Image selfImage;
    public Text selfRank;
    public Text selfSun;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void UpdateCell(int rank, string name, int sunCount, string imageUrl)
    {
        gameObject.SetActive(true);

        otherGroup.SetActive(true);
        selfGroup.SetActive(false);
        connectGroup.SetActive(false);

        otherName.text = name;
        otherSun.text = sunCount.ToString();
        // Ranks 1 to 3 use banners instead of text. Rank 2 activates rankBanners[1] and hides the
        // number, while rank 7 shows "7." and no banner.
        if (rank >= 4)
        {
            otherRank.gameObject.SetActive(true);
            otherRank.text = rank.ToString() + ".";
        }
        else
        {
            otherRank.gameObject.SetActive(false);
        }

        // Only the first three banners are touched, so rankBanners needs at least three entries.
        for (int i = 0; i < 3; ++i)
        {
            rankBanners[i].SetActive(i + 1 == rank);
        }

        otherImage.gameObject.SetActive(false);

        if (!String.IsNullOrEmpty(imageUrl))
        {
            NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.UpdateImage(imageUrl, otherImage));
        }
    }

    public void UpdateSelfCell(int rank)
    {
        gameObject.SetActive(true);

        Int32 sun = UserStatusManager.Instance.GetTotalSunflower();
        string url = UserStatusManager.Instance.GetIconUrl();

        otherGroup.SetActive(false);
        selfGroup.SetActive(true);
        connectGroup.SetActive(false);

        // -1 marks an unranked player. A rank of 42 shows "42", and 150 shows "100+".
        if (rank == -1)
        {
            selfRank.text = "not in the list";
        }
        else if (rank <= 100)
        {
            selfRank.text = rank.ToString();
        }
        else
        {
            selfRank.text = "100+";
        }

        selfSun.text = sun.ToString();

        selfImage.gameObject.SetActive(false);

        if (!String.IsNullOrEmpty(url))
        {
            NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.UpdateImage(url, selfImage));
        }
    }

    public void UpdateConnectCell()
    {
        gameObject.SetActive(true);

        otherGroup.SetActive(false);
        selfGroup.SetActive(false);
        connectGroup.SetActive(true);

    }

    public void ConnectToFacebook()
    {
        NetworkHost.Instance.LoginWithFB(FacebookLogInPlace.None);
    }
}
