using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;
using UnityEngine.Purchasing;

/// <summary>
/// One row of the gem shop: a gem product from the Diamond table, or the shop's weekly-card or
/// no-ads slot. Pressing the row's button starts the store purchase; the shop reacts to the grant
/// events.
/// </summary>
public class UIDiamondCell : MonoBehaviour
{
	public Image diamondImage;
	// Indexed by product index; the last sprite is used for higher indices.
	public List<Sprite> diamondSprites;
	public Text diamondLabel;
	public Text priceLabel;
	public GameObject unlimitedGroup;

	string productId = string.Empty;
	float price = 0f;
	int coinValue = 0;

	void Start ()
	{

	}

	void Update ()
	{
	}

	/// <summary>
	/// Fills the row from the Diamond table entry at productIndex.
	/// </summary>
	public void UpdateInformation (int productIndex, UIDiamondView view)
	{
		GameDataDiamond.DiamondInformation info = (GameDiamondManager.Instance.DiamondProductDic [productIndex] as GameDataDiamond).diamondInformation;
		productId = info.PurchaseId;
		price = info.Price;
		coinValue = info.Diamond;

		if (diamondSprites.Count > 0) {
			diamondImage.sprite = diamondSprites [Mathf.Min (productIndex, diamondSprites.Count - 1)];
		}
		diamondLabel.text = info.Diamond.ToString ();
		unlimitedGroup.SetActive (info.Unlimited == 1);
		SetupButton ();
	}

	/// <summary>
	/// The weekly card slot: card type 1 buys the renewal card, as the weekly card sale view does.
	/// </summary>
	public void SetSpecialDiamondCell (UIDiamondView view)
	{
		if (UserStatusManager.Instance.GetWeeklyCardType () == 1) {
			productId = "com.valvitix.renewweeklycard";
			price = UnityIAPController.RenewWeeklyCardPrice;
			coinValue = UnityIAPController.RenewWeeklyCardValue;
		} else {
			productId = "com.valvitix.weeklycard";
			price = UnityIAPController.WeeklyCardPrice;
			coinValue = UnityIAPController.WeeklyCardValue;
		}
		diamondLabel.text = coinValue.ToString ();
		unlimitedGroup.SetActive (false);
		SetupButton ();
	}

	/// <summary>
	/// The no-ads slot, with the product the no-ads view sells.
	/// </summary>
	public void SetNoAdsCell (UIDiamondView view)
	{
		productId = "com.keplerlite.noads2";
		price = UnityIAPController.NoAdsPrice;
		coinValue = 0;
		diamondLabel.text = string.Empty;
		unlimitedGroup.SetActive (false);
		SetupButton ();
	}

	public void OnPurchase ()
	{
		Singleton<NetworkHost>.Instance.iapController.ProcessPayment (price, productId, coinValue);
	}

	/// <summary>
	/// Listeners are cleared first so a reused row buys only its newest product.
	/// </summary>
	void SetupButton ()
	{
		Button button = GetComponent<Button> ();
		button.onClick.RemoveAllListeners ();
		button.onClick.AddListener (OnPurchase);
		UpdatePrice ();
	}

	/// <summary>
	/// The store's localized price is preferred; the table price is shown when the store has none.
	/// </summary>
	void UpdatePrice ()
	{
		Product iapProduct = null;
		if (Singleton<NetworkHost>.Instance.iapController != null)
			iapProduct = Singleton<NetworkHost>.Instance.iapController.GetProductById (productId);

		if (iapProduct != null && iapProduct.metadata != null && iapProduct.metadata.localizedPriceString != null) {
			priceLabel.text = GameUtility.ShortenPriceString (iapProduct.metadata.localizedPriceString);
		} else {
			priceLabel.text = "$" + price.ToString ();
		}
	}
}
