/*
 * Starter-pack offer popup. Open shows it and raises an overlay Increase; Close plays the "out"
 * trigger and raises the matching Decrease, so each Open needs a Close. Buy sends a fixed price,
 * product id and coin count to the IAP controller. On PurchaseStartPackEvent the view locks its
 * buttons, shows a done message and then the starter-pack skin collection, and closes once both
 * are gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using PelviRio;

public class UISellEventView : MonoBehaviour
{
    [SerializeField]
    Button CloseBtn;

    [SerializeField]
    Button BuyBtn;

    [SerializeField]
    Text Price;

    // Use this for initialization
    void Start()
    {
        CloseBtn.onClick.AddListener(Close);
        BuyBtn.onClick.AddListener(Buy);

        CloseBtn.enabled = true;
        BuyBtn.enabled = true;

        // The price label uses the store's localized price, shortened, when the product is found,
        // and otherwise the same 2.99 that Buy sends.
        var product = Singleton<NetworkHost>.Instance.iapController.GetProductById("com.fenberio.valtefen.diamond21");
        if (product != null)
        {
            Price.text = GameUtility.ShortenPriceString(product.metadata.localizedPriceString);
        }
        else
        {
            Price.text = "$" + 2.99f.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<PurchaseStartPackEvent>(OnPurchaseStartPackEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<PurchaseStartPackEvent>(OnPurchaseStartPackEvent);
    }

    public void Open()
    {
        gameObject.SetActive(true);

        CitrusEventManager.instance.Raise(new OverlayUpdateEvent((int)OverlayUpdateEvent.State.Increase));
    }

    public void Close()
    {
        GetComponent<Animator>().SetTrigger("out");

        CitrusEventManager.instance.Raise(new OverlayUpdateEvent((int)OverlayUpdateEvent.State.Decrease));
    }

    public void Buy()
    {
        float _price = 2.99f;
        string _productId = "com.fenberio.valtefen.diamond21";
        int coins = 125;

        Singleton<NetworkHost>.Instance.iapController.ProcessPayment(_price, _productId, coins);
    }

    private void OnPurchaseStartPackEvent(PurchaseStartPackEvent e)
    {
        StartCoroutine(CompletePurchase());
    }

    private IEnumerator CompletePurchase()
    {
        CloseBtn.enabled = false;
        BuyBtn.enabled = false;

        CitrusEventManager.instance.Raise(new ShowMessageEvent("StarterPack_Done", null));
        // Each wait polls once per frame, so the skin collection opens only after the message is
        // gone, and Close runs only after the collection closes.
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }

        GameMenuMain.Instance.ShowSkinCollection((int)SkinType.StarterPack);
        while (GameMenuMain.Instance.HaveSkinCollection())
        {
            yield return null;
        }

        Close();
    }
}
