/*
 * Popup that invites Facebook login and shows the reward from the same config value the reward
 * button grants. It closes on the login event. In the main menu, its post-close resumes the menu's
 * window sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIFacebookTriggerView : UIMoveAnimationView
{
    public Text earning;

	// Use this for initialization
	void Start ()
    {
        earning.text = "+" + GameValueManager.Instance.GetValue(50).Value;
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<FacebookLogInEvent>(OnFacebookLogInEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<FacebookLogInEvent>(OnFacebookLogInEvent);
    }

    private void OnFacebookLogInEvent(FacebookLogInEvent e)
    {
        Close();
    }

    public override void PostClose()
    {
        base.PostClose();

        if(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose(false));
        }
    }

    public void LogIn()
    {
        // Does nothing if already logged in, so the popup stays open until it is closed another
        // way.
        if(!Facebook.Unity.FB.IsLoggedIn)
        {
            Singleton<NetworkHost>.Instance.LoginWithFB();
        }
    }
}
