/*
 * Opens the game's Facebook page, first recording the like and a reward of 100. When the app
 * resumes and the flag is set, the popup closes, and Close clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIFBLikeView : UIMoveAnimationView
{
    private const string PageID = "YOUR_FACEBOOK_PAGE_ID";

	private bool bLiked = false;

    // Use this for initialization
    void Start ()
    {
	
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

	public void ShowFBPage()
    {
        UserStatusManager.Instance.SetFBLikeTime(1);

        ToggleButtonActive(false);

		bLiked = true;
		UserStatusManager.Instance.SetFBLikeReward(100);

        Application.OpenURL("https://www.facebook.com/examplepage");
    }

    void OnApplicationPause(bool isPause)
	{
		if (!isPause)
		{
			if (bLiked)
			{
				Close ();
			}
		}
	}

	public override void Close ()
	{
		base.Close ();

		bLiked = false;
	}
}
