/*
 * Friend leaderboard entry that shows rank, score, name and avatar for one FriendScore, or only
 * its background. It remembers the entry's id so that, while enabled, an UpdateSelfImageEvent
 * swaps in the current user's avatar texture when this entry belongs to them. For the current user
 * with no cached texture, self information is requested if logged in to Facebook.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;
using Facebook.Unity;

public class UIRankUser : MonoBehaviour
{
    public Text scoreText;
    public Image userImage;
    public Sprite defaultSprite;
    public Image mask;
    public Text nameText;
    public Text rankText;
    public Image background;
    public Image rankImage;
    public List<Sprite> rankSprite;

    /// <summary>
    /// Facebook id of the shown entry, compared with the current user's id to choose the "Me" path.
    /// </summary>
    private String udid;

    private bool bOnlyBackground = false;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<UpdateSelfImageEvent>(OnUpdateSelfImageEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<UpdateSelfImageEvent>(OnUpdateSelfImageEvent);
    }

    private void OnUpdateSelfImageEvent(UpdateSelfImageEvent e)
    {
        if (udid == UserStatusManager.Instance.GetCurrentUserFBId())
        {
            Texture2D texture = NetworkHost.Instance.GetSelfImageTexture();
            if (texture != null)
            {
                // The pivot (0,0) puts the sprite's origin at its bottom-left corner.
                userImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            }
        }
    }

    public void UpdateUserInformation()
    {
        
    }

    public void OnlyShowBackground(int rank)
    {
        bOnlyBackground = true;
        SetAllUI(false);
    }

    public void UpdateInformation(FriendScore score, int rank, bool isLast)
    {
        bOnlyBackground = false;
        SetAllUI(true);

        if (isLast)
        {
            background.gameObject.SetActive(false);
        }

        udid = score.UDID;
        scoreText.text = score.Score.ToString();
        rankText.text = rank.ToString();

        // The top three ranks swap the text for a sprite, so rank 3 uses rankSprite[2]. The rank
        // must be at least 1 here, since the sprite index is rank minus one.
        if (rank <= 3)
        {
            rankText.gameObject.SetActive(false);

            rankImage.gameObject.SetActive(true);
            rankImage.sprite = rankSprite[rank - 1];
        }
        else
        {
            rankText.gameObject.SetActive(true);

            rankImage.gameObject.SetActive(false);
        }

        if (udid == UserStatusManager.Instance.GetCurrentUserFBId())
        {
            nameText.text = "Me";

            Texture2D texture = NetworkHost.Instance.GetSelfImageTexture();
            if (texture != null)
            {
                userImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            }
            else
            {
                // With no cached texture and an active Facebook login, self information is
                // requested, and the image is left as it was for now.
                if (FB.IsLoggedIn)
                {
                    NetworkHost.Instance.GetSelfInformation();
                }
            }
        }
        else
        {
            nameText.text = score.Name;

            // Other players' avatars load only when the score carries an image URL. Otherwise the
            // previous sprite remains, which ResetSprite can set back to the default.
            if (!String.IsNullOrEmpty(score.Image))
            {
                NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.UpdateImage(score.Image, userImage));
            }
        }
    }

    private void SetAllUI(bool active)
    {
        scoreText.gameObject.SetActive(active);
        userImage.gameObject.SetActive(active);
        nameText.gameObject.SetActive(active);
        rankText.gameObject.SetActive(active);
        rankImage.gameObject.SetActive(active);
        mask.gameObject.SetActive(active);
    }

    public void ResetSprite()
    {
        userImage.sprite = defaultSprite;
    }
}
