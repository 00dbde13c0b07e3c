/*
 * Toggles the Facebook session from one button and keeps its labels in step with login and logout
 * events. A button counts as the logout variant when buttonTextLogout is assigned. Only then are
 * the login and logout labels swapped and the invite label hidden.
 */
using UnityEngine;
using PelviRio;
using Facebook.Unity;
using UnityEngine.UI;

public class FacebookLogOutEvent : CitrusGameEvent
{
}

//該script備註：分成有「Logout」狀態和沒有「Logout」版本
//若「有」，則按按鈕後，會進入登入FB狀態，有不同邏輯，按下按鈕會有不同反應
//若「沒有」，則直接進入登入FB狀態，uiButton上的是連接好友／邀請好友一字
public class UIInviteFriend : MonoBehaviour
{
	public Image buttonTextConnect;
	public Image buttonTextInvite;
	public Image buttonTextLogout;
	public Image buttonTextLogin;
	private bool hasLogout;

	// Use this for initialization
	void Start()
	{
		// Read once at Start; the logout and login handlers both depend on it.
		hasLogout = buttonTextLogout != null;
		UpdateButtonText();

		CitrusEventManager.instance.AddListener<FacebookLogInEvent>(OnFacebookLogInEvent);
		CitrusEventManager.instance.AddListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
	}

	void OnDestroy()
	{
		CitrusEventManager.instance.RemoveListener<FacebookLogInEvent>(OnFacebookLogInEvent);
		CitrusEventManager.instance.RemoveListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
	}

	void OnFacebookLogInEvent(FacebookLogInEvent e)
	{
		UpdateButtonText();
	}

	/// <summary>
	/// This only touches the login and logout images when hasLogout is set, as UpdateButtonText does.
	/// </summary>
	void OnFacebookLogOutEvent(FacebookLogOutEvent e)
	{
		// Takes the event itself as meaning logged out, without reading FB.IsLoggedIn.
		bool loggedIn = false;

		if (hasLogout)
		{
			buttonTextLogin.gameObject.SetActive(!loggedIn);
			buttonTextLogout.gameObject.SetActive(loggedIn);
		}
    }

	private void UpdateButtonText()
	{
		bool loggedIn = FB.IsLoggedIn;

		if (hasLogout)
		{
            buttonTextLogin.gameObject.SetActive(!loggedIn);
            buttonTextLogout.gameObject.SetActive(loggedIn);

            if (buttonTextInvite != null)
            {
                buttonTextInvite.gameObject.SetActive(false);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void OnInviteFriend()
	{
		bool loggedIn = FB.IsLoggedIn;

		// The button acts as a toggle: logged in means log out, otherwise log in.
		if (loggedIn)
		{
			Singleton<NetworkHost>.Instance.LogoutFB();
		}
		else
		{
			Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.None);
		}
	}
}
