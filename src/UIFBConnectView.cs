/*
 * Popup that asks the player to sign in with Facebook and closes when login completes. SignIn
 * closes at once if already logged in and otherwise starts login. The login event then runs a
 * coroutine that disables buttons and waits for the network host to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelviRio;

public class UIFBConnectView : UIMoveAnimationView
{
	// Use this for initialization
	void Start () 
    {
	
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

    public void SignIn()
    {
        if(Facebook.Unity.FB.IsLoggedIn)
        {
            Close();
        }
        else
        {
            Singleton<NetworkHost>.Instance.LoginWithFB();
        }
    }

    private void OnFacebookLogInEvent(FacebookLogInEvent e)
    {
        StartCoroutine(crLogIn());
    }

    /// <summary>
    /// Buttons stay disabled while polling so SignIn cannot be pressed again; the popup closes 0.2
    /// seconds after HaveFinishLogIn turns true.
    /// </summary>
    private IEnumerator crLogIn()
    {
        ToggleButtonActive(false);

        yield return new WaitForSeconds(0.2f);
        
        while(!Singleton<NetworkHost>.Instance.HaveFinishLogIn())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);

        Close();
    }
}
