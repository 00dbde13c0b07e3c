/*
 * Fills and runs the purchase popup for a pack sale. SetUp fills prices, discount and reward
 * counts from a GameDataPackSale, or from pack 6 of the IAP controller and fixed defaults when the
 * sale is null. OnPurchase sends the same choice to the controller. The view closes on
 * CloseUnlimitedViewEvent while enabled and raises PackSalePostCloseEvent after it closes.
 */
using PelviRio;
using GameUtilities;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PackSalePostCloseEvent : CitrusGameEvent
{
}

public class UIPackSaleView : UIMoveAnimationView
{
	public Text originalPrice;
	public Text discountPrice;
	public Text hammerCount;
	public Text unlimitCount;
	public Text coinCount;
	public GameObject plus;
	public GameObject hammerGroup;
	public GameObject unlimitGroup;
	public UITextGrid price;
	public Transform grid;
	public GameObject title1;
	public GameObject title2;

	GameDataPackSale sale;

	void OnEnable ()
	{
		CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent> (OnCloseUnlimitedViewEvent);
	}

	void OnDisable ()
	{
		CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent> (OnCloseUnlimitedViewEvent);
	}

	public void SetUp (GameDataPackSale packSale)
	{
		sale = packSale;
		title1.SetActive (sale != null);
		title2.SetActive (sale == null);
		// Sale prices are in cents, so 1299 gives "$12.99"; without a sale 12.99 and "60%" are
		// fixed.
		float original = (sale != null) ? (sale.OriginalPrice / 100.0f) : 12.99f;
		originalPrice.text = "$" + original.ToString ();
		discountPrice.text = (sale != null) ? ((sale.LableIndex * 10).ToString () + "%") : "60%";
		int coin;
		int hammer;
		int unlimited;
		if (sale == null) {
			coin = Singleton<NetworkHost>.Instance.iapController.PackReward [6] [0];
			hammer = Singleton<NetworkHost>.Instance.iapController.PackReward [6] [1];
			unlimited = Singleton<NetworkHost>.Instance.iapController.PackReward [6] [2];
		} else {
			coin = sale.Counts [0];
			// Counts[2] is the hammer count and Counts[1] the unlimited count; a missing entry
			// counts as 0.
			hammer = ((sale.Counts.Count > 2) ? (sale.Counts [2]) : 0);
			unlimited = ((sale.Counts.Count > 1) ? (sale.Counts [1]) : 0);
		}
		hammerCount.text = hammer.ToString ();
		unlimitCount.text = unlimited.ToString ();
		coinCount.text = coin.ToString ();
		hammerGroup.SetActive (hammer > 0);
		unlimitGroup.SetActive (unlimited > 0);
		plus.SetActive (hammer > 0 || unlimited > 0);
		// The grid uses one of two fixed positions, depending on whether both extra rewards are
		// shown.
		if (hammer > 0 && unlimited > 0) {
			grid.localPosition = new Vector3 (249.87f, 156.0f, 0f);
		} else {
			grid.localPosition = new Vector3 (269.2f, 168f, 0f);
		}

		// The price grid gets cents, either the sale price or a fixed 499.
		price.Setup ((sale != null) ? sale.Price : 499, true);
	}

	public void OnPurchase ()
	{
		if (sale != null) {
			Singleton<NetworkHost>.Instance.iapController.ProcessPackSalePayment (sale);
		} else {
			Singleton<NetworkHost>.Instance.iapController.ProcessPayment (6);
		}
	}

	void OnCloseUnlimitedViewEvent (CloseUnlimitedViewEvent e)
	{
		Close ();
	}

	public override void PostClose ()
	{
		// The base close logic runs before listeners hear of the close.
		base.PostClose ();
		CitrusEventManager.instance.Raise (new PackSalePostCloseEvent ());
	}
}
