/*
 * Single-text popup reached through a static Instance. The getter first searches the scene. If
 * none is found, it loads the Pop/PopupPanel UI prefab and parents it under the object named HUD
 * when both exist. If the load fails, Instance stays null.
 */
using UnityEngine;
using PelviRio;

public class UIPopupPanel : MonoBehaviour {
    public Transform popupText;

    private static UIPopupPanel instance;
    public static UIPopupPanel Instance {
        get {
            // FindObjectOfType also matches UIPopupPanelEx, which derives from this class, so an
            // existing Ex panel can become this instance.
            if (!instance) {
                instance = FindObjectOfType<UIPopupPanel>();
            }
            if (!instance) {
                GameObject HUD = GameObject.Find("HUD");
                GameObject go = GameAssetManager.LoadUIGameObject("Pop/PopupPanel");
                if (HUD != null && go != null) {
                    go.transform.SetParent(HUD.transform, false);
                }
                if (go != null) {
                    instance = go.GetComponent<UIPopupPanel>();
                    go.transform.localScale = Vector3.one;
                }
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start () {
        // Registers this object only when no instance was set yet, so an instance found or created
        // earlier is kept.
        if (!instance) {
            instance = this;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void Show(string text) {
        Instance.ShowText(text);
    }

    public void ShowText(string text) {
        // The object is activated before its text is set.
        gameObject.SetActive(true);
        UIUtility.SetText(popupText, text);
    }

    public static void Hide() {
        Instance.gameObject.SetActive(false);
    }

    public void HideSelf() {
        gameObject.SetActive(false);
    }
}
