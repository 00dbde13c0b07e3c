/*
 * Shows one purchasable pack: background, banner, reward counts, price, badges and an optional
 * sale countdown. Setup chooses the data source, either a GameDataPackSale or the pack tables of
 * the IAP controller, then refreshes price and timer. While enabled, the cell listens for
 * UpdatePackCellEvent and reloads itself with the next valid pack, but only if it was set up with
 * bShowPin true. OnPurchase sends the sale or the pack index to the IAP controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using SocialPlatforms = UnityEngine.SocialPlatforms;
using PelviRio;
using UnityEngine.Purchasing;
using GameUtilities;
using DG.Tweening;


public class UpdatePackCellEvent : CitrusGameEvent
{

}

public class UIPackCell : MonoBehaviour
{
	public List<Image> packBG;
	public List<Sprite> packSprites;
	public Image packImage;

	public List<Sprite> bannerSprites;

	public Image bannerImage;

	public List<Text> rewardLabels;
	public Text coinLabel;
	public Text hammerLabel;
	public Text priceLabel;

	public GameObject noAd;

	public GameObject bestValue;

	public GameObject hot;

	public GameObject timeGroup;
	public Text timeLabel;
	public GameObject questionGroup;
	public GameObject OneItemGroup;
	public List<GameObject> ThreeItemGroups;
	public GameObject DiscountGroup;
	public Text DiscountText;

	int packIndex = 0;
	string productId = string.Empty;
	Product iapProduct = null;

	/// <summary>
	/// Null when the cell shows a regular pack; this selects the branch in Setup, UpdatePrice,
	/// SetupTimeLabel and OnPurchase.
	/// </summary>
	GameDataPackSale sale;

	void Start ()
	{

	}

	void Update ()
	{
	}

	void OnEnable ()
	{
		CitrusEventManager.instance.AddListener<UpdatePackCellEvent> (OnUpdatePackCellEvent);
		ResetNoAds ();
		UpdatePrice ();
	}

	void OnDisable ()
	{
		CitrusEventManager.instance.RemoveListener<UpdatePackCellEvent> (OnUpdatePackCellEvent);
	}

	void OnUpdatePackCellEvent (UpdatePackCellEvent e)
	{
		// Setup is called without a sale here, so a refreshed cell always shows a regular pack.
		if (bCanUpdate && UnityScene.GetCurrentScene ().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain) {
			int showIndex = UserStatusManager.Instance.FindNextValidPack ();
			Setup (showIndex, true);
			UIImageUpdate uiScript = GetComponent<UIImageUpdate> ();
			// Packs 0 to 5 get the special image update, higher indices the normal one.
			if (packIndex < 6) {
				uiScript.UpdateSpecialImage (0);
			} else {
				uiScript.UpdateImage (0);
			}
			ResetNoAds ();
		}
	}

	void SetupTimeLabel ()
	{
		bool showSale = (sale != null);
		timeGroup.SetActive (showSale);
		questionGroup.SetActive (showSale);
		if (showSale) {
			long begin = UserStatusManager.Instance.GetLastPackSaleTick ();
			int minuteLeft = 0;
			DateTime now = UnbiasedTime.Instance.Now ();
			if (begin < 0) {
				begin = 0;
			}
			// The stored tick counts from DateTime.MinValue, so AddTicks rebuilds the sale start
			// and Duration hours are added to it.
			DateTime end = DateTime.MinValue.AddTicks (begin).AddHours (sale.Duration);
			// Only the day of the month is compared; when it differs, the end is moved back to
			// midnight of its own date.
			if (end.Day != now.Day) {
				end = new DateTime (end.Year, end.Month, end.Day);
			}
			if (end.CompareTo (now) > 0) {
				// Minutes are truncated and one is added, so 30.5 minutes left shows "31 Min
				// Left".
				minuteLeft = (int)(end - now).TotalMinutes + 1;
			}
			timeLabel.text = minuteLeft.ToString () + " Min Left";
		}
	}

	public void ResetNoAds ()
	{
		// The no-ads badge appears only from pack index 2 up, and only while GetNoAdsPurchase
		// returns 0.
		noAd.SetActive (packIndex >= 2 && UserStatusManager.Instance.GetNoAdsPurchase () == 0);
	}

	public int GetPackIndex ()
	{
		return packIndex;
	}

	bool bCanUpdate = false;
	/// <summary>
	/// The number must be a valid index into packSprites and bannerSprites, and on the regular path
	/// into the controller's pack tables too.
	/// </summary>
	public void Setup (int number, bool bShowPin = false, GameDataPackSale packSale = null)
	{
		sale = packSale;
		bCanUpdate = bShowPin;
		packIndex = number;
		hot.SetActive (number == 6);
		bestValue.SetActive (number == 5);
		if (packSprites [number] != null) {
			packImage.sprite = packSprites [number];
		} else {
			// The image is hidden here and never shown again by this class.
			packImage.gameObject.SetActive (false);
		}

		for (int i = 0; i < packBG.Count; i++) {
			// Backgrounds 0 to 5 are matched to the pack index; every background from 6 up is
			// shown for any pack of 6 or more.
			if (i < 6) {
				packBG [i].gameObject.SetActive (i == number);
			} else {
				packBG [i].gameObject.SetActive (number >= 6);
			}
		}
		bannerImage.sprite = bannerSprites [number];
		bannerImage.SetNativeSize ();
		int numberOfItems = 2;
		if (sale != null) {
			productId = sale.PlayId;
			rewardLabels [0].text = sale.Counts [0].ToString ();
			// Counts[2] goes to the second label and Counts[1], with "H" appended, to the third; a
			// missing entry shows 0.
			rewardLabels [1].text = ((sale.Counts.Count > 2) ? (sale.Counts [2]) : 0).ToString ();
			rewardLabels [2].text = ((sale.Counts.Count > 1) ? (sale.Counts [1]) : 0).ToString () + "H";
			DiscountGroup.SetActive (true);
			// The label index is written as the tens digit, so 3 becomes "30% OFF".
			DiscountText.text = sale.LableIndex.ToString () + "0% OFF";
		} else if (Singleton<NetworkHost>.Instance.iapController != null) {
			productId = Singleton<NetworkHost>.Instance.iapController.PackProductId [packIndex];
			int hourCount = Singleton<NetworkHost>.Instance.iapController.PackReward [packIndex] [2];
			rewardLabels [0].text = Singleton<NetworkHost>.Instance.iapController.PackReward [packIndex] [0].ToString ();
			rewardLabels [1].text = Singleton<NetworkHost>.Instance.iapController.PackReward [packIndex] [1].ToString ();
			rewardLabels [2].text = hourCount.ToString () + "H";
			coinLabel.text = rewardLabels [0].text;
			hammerLabel.text = rewardLabels [1].text;
			DiscountGroup.SetActive (false);
			// A pack with zero hours is laid out as one item; all other packs, including sales,
			// use the three-item groups.
			if (hourCount == 0) {
				numberOfItems = 1;
			}
		}
		OneItemGroup.SetActive (numberOfItems == 1);
		for (int i = 0; i < ThreeItemGroups.Count; i++) {
			ThreeItemGroups [i].SetActive (numberOfItems != 1);
		}
		UpdatePrice ();
		SetupTimeLabel ();
	}

	void UpdatePrice ()
	{
		if (Singleton<NetworkHost>.Instance.iapController != null)
			iapProduct = Singleton<NetworkHost>.Instance.iapController.GetProductById (productId);
		else
			iapProduct = null;

		// The price comes from the first source that has one: the store's localized price, the
		// sale price in cents, the controller's price table, then a fixed "$0.01".
		if (iapProduct != null && iapProduct.metadata != null && iapProduct.metadata.localizedPriceString != null) {
			priceLabel.text = GameUtility.ShortenPriceString (iapProduct.metadata.localizedPriceString);
		} else if (sale != null) {
			// A sale price of 499 shows as "$4.99".
			priceLabel.text = "$" + (sale.Price / 100.0f).ToString ();
		} else if (Singleton<NetworkHost>.Instance.iapController != null) {
			priceLabel.text = "$" + Singleton<NetworkHost>.Instance.iapController.PackPrice [packIndex].ToString ();
		} else {
			priceLabel.text = "$0.01";
		}
	}

	public void OnPurchase ()
	{
		if (sale != null) {
			Singleton<NetworkHost>.Instance.iapController.ProcessPackSalePayment (sale);
		} else {
			Singleton<NetworkHost>.Instance.iapController.ProcessPayment (packIndex);
		}


	}

	public void OnPressQuestion ()
	{
	}

	public void ShowEffect (bool bShow)
	{
	}
}
