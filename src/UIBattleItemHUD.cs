/*
 * Runs the buy panel for one battle item priced in diamonds, held as item 1. UpdateInformation
 * caches the item's id and price and the diamond balance; while the panel is enabled,
 * ResourceUpdateEvent keeps the balance current. ClickBuyButton tries the purchase. If the balance
 * is short, it raises a pack-sale offer when that pack's first count would cover the gap, and
 * otherwise opens the diamond shop. The two events defined here report an item update and the
 * panel's close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using PelviRio;

public class UpdateBattleItemEvent:CitrusGameEvent{
	public int itemId;
	public UpdateBattleItemEvent(int id){
		itemId = id;
	}
}

public class BattleItemViewCloseEvent:CitrusGameEvent{
	public int itemId;
	public BattleItemViewCloseEvent(int id){
		itemId = id;
	}
}

public class UIBattleItemView : UIMoveAnimationView {
	/// <summary>
	/// 道具图片
	/// </summary>
	public Image itemImage;

	/// <summary>
	/// 道具图片切换
	/// </summary>
	public List<Sprite> sprites;

	/// <summary>
	/// 道具详情
	/// </summary>
	public Text info;

	/// <summary>
	/// 道具价格
	/// </summary>
	public Text price;

	/// <summary>
	/// 道具购买时的音效
	/// </summary>
	public string buySoundName;

	/// <summary>
	/// 剩余钻石UI文本
	/// </summary>
	public Text currentDiamondText;

	private int itemId;
	private int itemPrice;
	private int currentDiamond;

	// Use this for initialization
	void Start () {


	}

	// Update is called once per frame
	void Update () {

	}

	void OnEnable() {
		CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
	}

	void OnDisable() {
		CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
	}

	void OnResourceUpdateEvent(ResourceUpdateEvent e) {
		this.currentDiamond = UserItemManager.Instance.GetCount(1);
		currentDiamondText.text = GameUtility.TransformToShorterForm(currentDiamond);
	}

	/// <summary>
	/// 显示道具详情界面
	/// </summary>
	public override void Show() {
		base.Show();
	}

	public override void PostClose(){
		base.PostClose();
		// Raised after the base close finishes and carries the item id, so listeners know which
		// item's panel closed.
		CitrusEventManager.instance.Raise( new BattleItemViewCloseEvent(this.itemId) );
	}

	/// <summary>
	/// 点击购买
	/// </summary>
	public void ClickBuyButton() {
		if (!TryPurchase()) {
			// Records the purchase context before either shop event is raised.
			UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.buy_items;

			if(GamePackSaleManager.CanHavePack()){
				GameDataPackSale packSaleData = GamePackSaleManager.Instance.GetCurrentPackSale();
				if(packSaleData!=null){
					int dia = packSaleData.Counts[0];
					// For example, price 50, balance 20 and a pack count of 40 give 60 ≥ 50, so
					// the pack is offered instead of the diamond shop.
					if(dia+currentDiamond >= this.itemPrice){
						CitrusEventManager.instance.Raise( new ShowPackSaleEvent(packSaleData) );
						return;
					}
				}

			}
			CitrusEventManager.instance.Raise( new ShowDiamondEvent(false) );

		}
	}

	/// <summary>
	/// 尝试购买
	/// </summary>
	/// <returns><c>true</c>, if purchase was tryed, <c>false</c> otherwise.</returns>
	bool TryPurchase() {
		// Compares against the cached balance from UpdateInformation or the last
		// ResourceUpdateEvent; an equal balance is enough to buy.
		if (this.itemPrice <= this.currentDiamond) {
			Singleton<GameSoundManager>.Instance.PlaySFX(this.buySoundName);
			UserStatusManager.Instance.SetTotalHammerPurchaseTime(UserStatusManager.Instance.GetTotalHammerPurchaseTime()+1);
			UserItemManager.Instance.TryRemoveItem(1, this.itemPrice);
			// Each purchase grants three of the item for one price.
			UserItemManager.Instance.AddItem(this.itemId,3);
			Singleton<BIUtility>.Instance.PurchaseBattleItem ( this.itemPrice, this.itemId, 3 );
			GameMain.Instance.AddCoinCount( this.itemPrice );
			// Closes before the update events are raised, and uploads user data only after the
			// inventory has changed.
			Close();

			CitrusEventManager.instance.Raise(new ResourceUpdateEvent( ));
			CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(this.itemId));
			Singleton<NetworkHost>.Instance.UploadAllUserData();
			return true;
		}
		return false;
	}

	void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e) {
	}

	/// <summary>
	/// 更新道具信息
	/// </summary>
	/// <param name="ItemId">道具编号</param>
	public void UpdateInformation(int ItemId) {
		// itemId, itemPrice and currentDiamond set here are what ClickBuyButton and TryPurchase
		// read.
		itemId = ItemId;
		GameDataItem item = GameItemManager.Instance.GetItem(itemId);
		price.text = item.Value.ToString();
		this.itemPrice = item.Value;

		this.currentDiamond = UserItemManager.Instance.GetCount(1);
		currentDiamondText.text = GameUtility.TransformToShorterForm(currentDiamond);
	}

	public void PressCloseButton(){
		Close();

		Singleton<BIUtility>.Instance.CancelBattleItem ( this.itemId);
	}
}
