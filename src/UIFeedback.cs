/*
 * Feedback form popup. SendMessage requires at least 20 characters of text and an email that is
 * non-empty and contains '@'. On the first failed check it shows a message and keeps the form
 * open. A valid form closes, bumps the total and daily feedback counters, and posts the text with
 * the email appended through NetworkHost. It then raises FeedbackCloseEvent and saves the email.
 * PostClose empties both fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackCloseEvent : PelviRio.CitrusGameEvent {
}
public class UIFeedback : UIMoveAnimationView {


    public InputField input;
    public InputField email;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SendMessage()
    {
        if(input.text.Length < 20)
        {
			PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Please write at least 20 characters!"));
            return;
        }
        if(email.text.Length <= 0)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Please write you Email so we can contact you."));
            return;
        }
        if (!email.text.Contains("@"))
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("You may write the wrong Email, please check again!"));
            return;
        }
        Close();
        UserStatusManager.Instance.SetFeedback(UserStatusManager.Instance.GetFeedback() + 1);
        UserStatusManager.Instance.SetFeedbackDaily(UserStatusManager.Instance.GetFeedbackDaily() + 1);
		// The coroutine is hosted on NetworkHost, so the upload does not depend on this closing
		// view.
		PelviRio.Singleton<NetworkHost>.Instance.StartCoroutine (PelviRio.Singleton<NetworkHost>.Instance.crFeedback (input.text + " Email: " + email.text));

		PelviRio.CitrusEventManager.instance.Raise (new FeedbackCloseEvent ());
        UserStatusManager.Instance.SetFeedbackEmail(email.text);
    }

    public override void Close()
    {
		base.Close ();
    }

    public override void PostClose()
    {
        base.PostClose();
        input.text = string.Empty;
        email.text = string.Empty;
    }

    public void ValueChanged()
    {
    }

    public void EndEdit()
    {

    }
}
