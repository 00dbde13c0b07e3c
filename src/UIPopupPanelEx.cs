/*
 * Extends the single-text popup with optional top and bottom texts and a confirm button. Its own
 * static Instance is kept apart from the base one and loads Pop/PopupPanelEx. ShowSelf shows the
 * main text through the base class. It then hides each optional text, or the button, whose string
 * is null or empty, and shows the rest with their text.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPopupPanelEx : UIPopupPanel {
	public Transform topText;
	public Transform bottomText;
	
	public Button confirmBtn;
	
	private static UIPopupPanelEx instance;
	/// <summary>
	/// The new modifier hides the base property, so UIPopupPanel.Instance and
	/// UIPopupPanelEx.Instance resolve and cache separately.
	/// </summary>
	public static new UIPopupPanelEx Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType<UIPopupPanelEx>();
			}
			if (!instance) {
				GameObject HUD = GameObject.Find("HUD");
				GameObject go = GameAssetManager.LoadUIGameObject("Pop/PopupPanelEx");
				if (HUD != null && go != null) {
					go.transform.SetParent(HUD.transform, false);
				}
				if (go != null) {
					instance = go.GetComponent<UIPopupPanelEx>();
					go.transform.localScale = Vector3.one;
				}
			}
			return instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		if (!instance) {
			instance = this;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The static Show goes through this class's Instance, creating the Ex panel if none exists.
	/// </summary>
	public static void Show(string text, string topText = null, string bottomText = null, string BtnText = null, Callback btnCallback = null) {
		Instance.ShowSelf(text, topText, bottomText, BtnText, btnCallback);
	}
	public void ShowSelf(string text, string topText = null, string bottomText = null, string BtnText = null, Callback btnCallback = null) {
		ShowText(text);
		SetText(this.topText, topText);
		SetText(this.bottomText, bottomText);
		SetButton(confirmBtn, BtnText, btnCallback);
	}

	void SetText(Transform t, string text) {
		if (string.IsNullOrEmpty(text)) {
			t.gameObject.SetActive(false);
		}else {
			t.gameObject.SetActive(true);
			UIUtility.SetText(t, text);
		}
	}
	void SetButton(Button t, string text, Callback cb) {
        // Listeners are removed on every call, so callbacks from earlier shows never fire again,
        // even when the button ends up hidden.
        t.onClick.RemoveAllListeners();
        if (string.IsNullOrEmpty(text)) {
			t.gameObject.SetActive(false);
		} else {
			t.gameObject.SetActive(true);
			UIUtility.SetText(t.transform, text);
            if (cb != null) {
                // This toggles the Button component, not its GameObject, so the button stays
                // visible either way.
                t.enabled = true;
                t.onClick.AddListener(() => {
                    cb();
                });
            } else {
                // With text but no callback the button stays visible but disabled; it is
                // re-enabled when a callback is later supplied.
                t.enabled = false;
            }
		}
	}
}
