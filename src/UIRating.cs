/*
 * Rating prompt. The rate button records the rating time and a reward and opens the store page,
 * and the view closes when the app resumes. The feedback and close buttons log their choice, and a
 * FeedbackCloseEvent also closes the view.
 */
using UnityEngine;
using PelviRio;

public class UIRating : UIMoveAnimationView
{
    private bool bRated = false;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UserClose()
    {
        Close();
        BIUtility.Instance.Rate("button_close");
    }

    public override void Close()
    {
        base.Close();

        // Clearing bRated on each close stops a later resume from closing the view again.
        bRated = false;
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<FeedbackCloseEvent>(OnFeedbackCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<FeedbackCloseEvent>(OnFeedbackCloseEvent);
    }

    public void GotoRate()
    {
        BIUtility.Instance.Rate("button_rate");
        UserStatusManager.Instance.SetRatingTime(1);
        ToggleButtonActive(false);
        bRated = true;
        UserStatusManager.Instance.SetRatingReward(100);
        Application.OpenURL("market://details?id=com.example.puzzlegame");
    }

    public void GotoFeedback()
    {
        BIUtility.Instance.Rate("button_spitslot");
        CitrusEventManager.instance.Raise(new ShowFeedbackEvent());
    }

    private void OnFeedbackCloseEvent(FeedbackCloseEvent e)
    {
        Close();
    }

    private void OnApplicationPause(bool isPause)
    {
        // Only a resume (isPause false) after GotoRate closes the view.
        if (!isPause && bRated)
        {
            Close();
        }
    }
}
