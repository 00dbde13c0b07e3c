/*
 * Popup for a gained theme whose close behaves differently by scene. In the puzzle main scene it
 * disables its buttons and starts the loading transition instead of closing; in any other scene it
 * closes through the base view.
 */
using UnityEngine;
using UnityEngine.UI;

using PelviRio;

public class UIThemeGainView : UIMoveAnimationView {

    public Image themeImage;
    public Text themeText;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetUpWithThemeName(string themeName) {
        
    }

    public override void Close() {
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain) {
            ToggleButtonActive(false);
            UILoadLevelManager.LoadLoading(true, GameMain.Instance.FaderLayer);
        }
        else {
            base.Close();
        }
    }

}
