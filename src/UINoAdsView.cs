/*
 * Popup that sells the no-ads purchase. While enabled, it listens for FinishNoAdsPurchaseEvent and
 * shows the store's localized price, falling back to a fixed dollar label. The purchase button
 * hands the payment to NetworkHost's IAP controller. When the finish event arrives, the popup
 * closes only if the user status records the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class FinishNoAdsPurchaseEvent : CitrusGameEvent
{
}

public class UINoAdsView : UIMoveAnimationView
{
	public Text priceLabel;

	private UnityEngine.Purchasing.Product iapProduct;

	string productId;

	private void Awake()
	{
		// Set in Awake, which runs before OnEnable, so UpdatePrice already has the id.
		productId = "com.keplerlite.noads2";
	}

	void Update () {

	}

	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);

		// The price is looked up again each time the view is enabled.
		UpdatePrice();
	}

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);
	}

	public void OnPurchase()
	{
		// The product id is passed as a literal with price 2.99. It must stay equal to the id set
		// in Awake.
		Singleton<NetworkHost>.Instance.iapController.ProcessPayment(2.99f, "com.keplerlite.noads2", 0);
	}

	void OnFinishNoAdsPurchaseEvent(FinishNoAdsPurchaseEvent e)
	{
		// A purchase count above zero means the purchase went through; otherwise the popup stays
		// open.
		if (UserStatusManager.Instance.GetNoAdsPurchase() > 0)
		{
            Close();
		}
	}

	void UpdatePrice()
	{
		this.iapProduct = Singleton<NetworkHost>.Instance.iapController.GetProductById(productId);

        if (iapProduct != null && iapProduct.metadata != null && iapProduct.metadata.localizedPriceString != null)
        {
            // The store's localized price is shortened through GameUtility.
            priceLabel.text = GameUtility.ShortenPriceString(iapProduct.metadata.localizedPriceString);
        }
        else {
            // The float is appended to the dollar sign, e.g. "$2.99".
            priceLabel.text = "$" + 2.99f;
        }
	}
}
