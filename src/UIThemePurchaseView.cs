/*
 * Purchase popup filled from a GameTheme. It loads the theme's gain image, shows a localized
 * notice, and shows a price taken from the store product when one is found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using PelviRio;

public class UIThemePurchaseView : UIMoveAnimationView {
    public Text info;
    public Text price;
    public Image themeImage;
    private Product iapProduct;
    private GameTheme gameTheme;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetUp(GameTheme theme) {
        gameTheme = theme;
        themeImage.sprite = GameAssetManager.Instance.LoadAsset<Sprite>("assets/abbundlesource/themecontroller/" + gameTheme.ThemeName.ToLower() + "_gain");

        info.text = I2.Loc.ScriptLocalization.Get(gameTheme.NoticeKey);

        // If localization returns null or empty, the raw notice key is shown instead.
        if (string.IsNullOrEmpty(info.text)){
            info.text = gameTheme.NoticeKey;
        }

        iapProduct = NetworkHost.Instance.iapController.GetProductById(gameTheme.ProductId);

        // Prefers the store's localized price string, shortened; without a product, the theme's
        // own Price value is shown after a dollar sign.
        if (iapProduct != null) {
            price.text = GameUtility.ShortenPriceString(iapProduct.metadata.localizedPriceString);
        }
        else {
            price.text = "$" + theme.Price;
        }
    }

    public void OnPurchaseTheme() {
    }


}
