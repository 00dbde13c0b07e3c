/*
 * Popup shown after failed purchases; it resets both fail counters when shown and lets the player
 * choose feedback or close. Each choice is logged, and PostClose opens feedback only in the main
 * menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIFailPurchaseView : UIMoveAnimationView
{
    private bool bShouldShowFeedback = false;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void Show()
    {
        base.Show();

        bShouldShowFeedback = false;

        UserStatusManager.Instance.SetFailPurchaseCount(0);
        UserStatusManager.Instance.SetLastFailPurchaseCount(0);
    }

    public void ShowFeedback()
    {
        Singleton<BIUtility>.Instance.IAPFailNotice("button_issues");

        // The flag is set before Close so PostClose sees it, and WillShowFeedback exposes it to
        // other code during the close.
        bShouldShowFeedback = true;

        Close();
    }

    public void CloseWindow()
    {
        Singleton<BIUtility>.Instance.IAPFailNotice("button_np");
        Close();
    }

    public override void PostClose()
    {
        base.PostClose();

        if(bShouldShowFeedback)
        {
            if(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
            {
                GameMenuMain.Instance.ShowFeedback();
                return;
            }
        }
    }

    public bool WillShowFeedback()
    {
        return bShouldShowFeedback;
    }
}
