/*
 * Pause panel for a puzzle level. It mirrors the saved music, sound and notification settings in
 * paired on/off buttons, shows version and account labels, and routes quit and reset. Opening and
 * closing only set the animator's bShow flag and toggle the mask's button, and PostShow, PostClose
 * and HideMask are the follow-up steps. A quit is remembered in a flag, and the leave confirmation
 * appears from PostClose or HideMask, whichever runs first after closing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;

public class UIPuzzleGamePause : UIMoveAnimationView
{
    public List<Button> Musics;
    public List<Button> Sounds;

    /// <summary>
    /// Set by QuitLevel and consumed by ShowEarlyQuit, so the leave confirmation waits for a later
    /// close step instead of appearing at once.
    /// </summary>
    private Boolean isEarlyQuit;

    private Animator anim;
    public Text Version;
    public Text DataVersion;
    public Text Client;
    public Text FacebookID;
    public GameObject settingMark;

    /// <summary>
    /// Cached from Mask in Start and left null when there is no Mask, which is why each use sits
    /// behind the Mask check.
    /// </summary>
    private Button maskButton;

    private void Start()
    {
        if (Mask)
        {
            maskButton = Mask.GetComponent<Button>();
        }
        anim = GetComponent<Animator>();

        Boolean musicToggle = UserStatusManager.Instance.GetMusicToggle();
        // Index 0 is the "on" button and index 1 the "off" button, and exactly one of each pair is
        // visible. Each list therefore needs at least two entries.
        Musics[0].gameObject.SetActive(musicToggle);
        Musics[1].gameObject.SetActive(!musicToggle);

        Boolean soundToggle = UserStatusManager.Instance.GetSoundToggle();
        Sounds[0].gameObject.SetActive(soundToggle);
        Sounds[1].gameObject.SetActive(!soundToggle);

        if (Version != null)
        {
            Version.text = "Version:" + Application.version;
        }

        if (DataVersion != null)
        {
            DataVersion.text = "Data Version:" + GameAssetManager.Instance.GetBundleVersionAndId();
        }

        if (Client != null)
        {
            String userName = UserStatusManager.Instance.GetName();
            if (!String.IsNullOrEmpty(userName))
            {
                Client.text = "Client:" + userName;
            }
            else
            {
                Client.text = "Client:Guest";
            }
        }

        if (FacebookID != null)
        {
        String userId = UserStatusManager.Instance.GetCurrentUserFBId();
        if (!String.IsNullOrEmpty(userId))
        {
            FacebookID.text = "Facebook ID:" + userId;
        }
        else
        {
            FacebookID.text = "Facebook ID:Guest";
        }
        }

        if(settingMark != null)
        {
            settingMark.SetActive(UserStatusManager.Instance.GetNotificationToggle());
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
       
    }

    public void MusicOn()
    {
        SetMusic(true);
    }

    public void MusicOff()
    {
        SetMusic(false);
    }

    public void MusicBtn()
    {
        // Flips whatever index 0 currently shows, so the visible button state, not the saved
        // setting, decides the new value.
        SetMusic(!Musics[0].gameObject.activeSelf);
    }

    /// <summary>
    /// Saves the toggle as 1 or 0 and raises a music volume event with 1.0 or 0, keeping the button
    /// pair in step with the new state.
    /// </summary>
    private void SetMusic(Boolean b)
    {
        Musics[0].gameObject.SetActive(b);
        Musics[1].gameObject.SetActive(!b);
        if (b)
        {
            UserStatusManager.Instance.SetMusicToggle(1);
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(1.0f, 0.5f));
        }
        else
        {
            UserStatusManager.Instance.SetMusicToggle(0);
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(0, 0.5f));
        }
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

    public void SoundOn()
    {
        SetSound(true);
    }

    public void SoundOff()
    {
        SetSound(false);
    }

    public void SoundBtn()
    {
        SetSound(!Sounds[0].gameObject.activeSelf);
    }

    private void SetSound(Boolean b)
    {
        Sounds[0].gameObject.SetActive(b);
        Sounds[1].gameObject.SetActive(!b);
        if (b)
        {
            UserStatusManager.Instance.SetSoundToggle(1);
        }
        else
        {
            UserStatusManager.Instance.SetSoundToggle(0);
        }
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

    public void QuitLevel()
    {
        Close();
        isEarlyQuit = true;
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

    private void ShowEarlyQuit()
    {
        // Clearing the flag after showing keeps the confirmation from opening twice when both
        // PostClose and HideMask run.
        if (isEarlyQuit)
        {
        GameMain.Instance.ShowLeaveConfirmationView();
            isEarlyQuit = false;
    }
    }

    public void ResetLevel()
    {
        Close();
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
        GameMain.Instance.ResetLevel();
    }

    public override void PostClose()
    {
        base.PostClose();
        ShowEarlyQuit();
    }

    public override void Show()
    {
        // The mask is turned on but its button stays disabled until PostShow, so taps on the mask
        // do nothing while the panel is opening.
        anim.SetBool("bShow", true);
        if (Mask)
        {
            Mask.SetActive(true);
            maskButton.enabled = false;
        }
    }

    public void PostShow()
    {
        if (Mask)
        {
            maskButton.enabled = true;
        }
        UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.pauseButton, false, 0);
    }

    public override void Close()
    {
        anim.SetBool("bShow", false);
        GameTutorialMain.Instance.RemoveAllOveride();
        if (Mask)
        {
            // Disabling the mask button here blocks further mask taps while the panel hides.
            maskButton.enabled = false;
        }
    }

    public void HideMask()
    {
        if (Mask)
        {
            Mask.SetActive(false);
        }
        ShowEarlyQuit();
    }

    /// <summary>
    /// Flips the saved notification flag: a true reading is saved as 0 and hides settingMark, and a
    /// false one is saved as 1 and shows it.
    /// </summary>
    public void ChangeNotification()
    {
        Boolean b = UserStatusManager.Instance.GetNotificationToggle();
        settingMark.SetActive(!b);
        if (b)
        {
            UserStatusManager.Instance.SetNotificationToggle(0);
        }
        else
        {
            UserStatusManager.Instance.SetNotificationToggle(1);
        }
    }

    public void ToggleDebug()
    {
    }

    public void ShowFeedbackView()
    {
        // At a daily feedback count of 10 or more, a limit message is raised instead of opening
        // the form; a count of 9 still opens it.
        if (UserStatusManager.Instance.GetFeedbackDaily() >= 10L)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Feedback_limit"));
            return;
        }
        GameMenuMain.Instance.ShowFeedback();
    }
}
