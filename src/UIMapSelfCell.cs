/*
 * Map marker for the player's current level, showing a localized level label and the player's own
 * picture. The picture comes from NetworkHost's self texture. If that texture is missing and
 * Facebook is logged in, the self information is requested. The picture is refreshed whenever an
 * UpdateSelfImageEvent arrives. Tapping the marker jumps to its level.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Carries no data; listeners read the picture again from NetworkHost.
/// </summary>
public class UpdateSelfImageEvent : PelviRio.CitrusGameEvent
{

}

public class UIMapSelfCell : MonoBehaviour {

    public Text levelText;
    public Image charImage;
    private int LevelId;

    void Start () {
        // Subscribed in Start and removed in OnDestroy, so the marker reacts to picture updates
        // while it exists.
        PelviRio.CitrusEventManager.instance.AddListener<UpdateSelfImageEvent>(OnUpdateSelfImageEvent);
    }
    
    void Update () {
	
	}

    void OnDestroy()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<UpdateSelfImageEvent>(OnUpdateSelfImageEvent);
    }

    void OnUpdateSelfImageEvent(UpdateSelfImageEvent e)
    {
        Texture2D charTex = PelviRio.Singleton<NetworkHost>.Instance.GetSelfImageTexture();
        if (null != charTex)
        {
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            charImage.sprite = Sprite.Create(charTex, new Rect(0, 0, charTex.width, charTex.height), new Vector2(0f, 0f));
        }
    }

    public void SetupWithLevel(int levelId)
    {
        LevelId = levelId;
        levelText.text = ScriptLocalization.Get("Level") + " " + levelId;
        Texture2D charTex = PelviRio.Singleton<NetworkHost>.Instance.GetSelfImageTexture();
        if (null != charTex)
        {
            charImage.sprite = Sprite.Create(charTex, new Rect(0, 0, charTex.width, charTex.height), new Vector2(0f, 0f));
        }
        else if (Facebook.Unity.FB.IsLoggedIn)
        {
            // The picture is not set here; it appears only once an UpdateSelfImageEvent triggers
            // the handler.
            PelviRio.Singleton<NetworkHost>.Instance.GetSelfInformation();
        }
    }

    public void GoToLevel()
    {
        PelviRio.CitrusEventManager.instance.Raise(new RightColumnHideEvent());
        if (!GameLevelManager.Instance.IsInTutorPlanet())
        {
            // JumpToLevel takes a zero-based index. The right column is hidden even when the jump
            // is skipped on the tutor planet.
            GameMenuMain.Instance.JumpToLevel(LevelId - 1);
        }
    }
}
