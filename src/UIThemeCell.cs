/*
 * List cell that shows one theme. It displays the theme's image, loaded from an asset path built
 * from the lower-cased theme name, along with a selected marker, a matching background and a
 * progress bar. Setup stores the theme and refreshes all of these. OnEnable repeats the refresh
 * only after Setup has run. OnDisable clears the image sprite, which SetupImage reloads from the
 * stored theme name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using PelviRio;
using DG.Tweening;

public class UIThemeCell : MonoBehaviour {
    public GameObject Selected;
    public GameObject Limited;
    public Image ThemeImage;
    public Text LockText;
    public Text DownLoadText;
    public GameObject PriceGroup;
    public Text PriceLabel;
    public Text TrialLabel;
    public GameObject LockGroup;
    public GameObject DownLoadGroup;
    public GameObject ProgressGroup;
    public RectTransform ProgressBar;
    public Product iapProduct;
    /// <summary>
    /// Index 0 is the normal background and index 1 is the selected one.
    /// </summary>
    public List<Sprite> bgSprites;
    public Image bg;
    public Transform anim;

    private GameTheme gameTheme;
    private string themeName;
    private bool bCanUse;
    private bool bHaveFreeTrial;
    private bool bNeedDownload;
    private bool bNeedUpdate;
    private bool bInEvent;

    /// <summary>
    /// Bar width range: progress from 0 to 1 maps linearly between these two widths.
    /// </summary>
    private const float BarMin = 35f;
    private const float BarMax = 547.2f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable() {
        if (gameTheme != null) {
            SwitchSelection();
            UpdateStatus();
            UpdateProgress();
        }
    }

	void OnDisable() {
        ThemeImage.sprite = null;
	}

	public void Setup(GameTheme theme) {
        gameTheme = theme;

        themeName = theme.ThemeName;

        ThemeImage.sprite = GameAssetManager.Instance.LoadAsset<Sprite>("assets/abbundlesource/themecontroller/" + themeName.ToLower());
        ThemeImage.SetNativeSize();

        SwitchSelection();
        UpdateStatus();
        UpdateProgress();
    }

    public void SetupImage() {
        // Depends on themeName from an earlier Setup call; before that call themeName is null and
        // ToLower throws.
        ThemeImage.sprite = GameAssetManager.Instance.LoadAsset<Sprite>("assets/abbundlesource/themecontroller/" + themeName.ToLower());
    }

    void SwitchSelection() {
        // The cell counts as selected when this theme's name equals the user's current theme.
        bool bSelected = themeName == UserStatusManager.Instance.GetCurrentThemeType();
        Selected.SetActive(bSelected);

        bg.sprite = bSelected ? bgSprites[1] : bgSprites[0];
    }

    void UpdateProgress() {
		// Negative progress hides the whole group; zero progress shows it with a zero-width bar.
		ProgressGroup.SetActive(gameTheme.Progress >= 0);
        // Example: progress 0.5 gives 35 + (547.2-35)*0.5 = 35 + 256.1 = 291.1 wide.
        ProgressBar.sizeDelta = new Vector2(gameTheme.Progress <= 0 ? 0 : BarMin + (BarMax - BarMin) * gameTheme.Progress, ProgressBar.sizeDelta.y);
    }

    void UpdateStatus() {
        
    }

	public void OnClickCell () {
        
    }

    public void SetupPrice() {
    }

    public void OnPurchaseTheme() {
    }
}
