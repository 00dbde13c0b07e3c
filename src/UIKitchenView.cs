/*
 * Kitchen menu screen: Awake links the room to the kitchen, registers that kitchen as the
 * game-wide active one and reads the current store limit. Its public handlers open the recipe
 * list, add magic, record a collected item, or spend diamonds on more store capacity.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIKitchenView:MonoBehaviourEx
	{
	public UIKitchen Kitchen;
	public UIKitchenRoom KitchenRoom;
	public GridLayoutGroup ResultGrid;
	public UIItem StoreItemPrefeb;
	/// <summary>
	/// Stays -1 until OnCollectItem records an item id.
	/// </summary>
	private int activeCollectId = -1;
	public UICollectView CollectView;
	//graft item magic limite add button
	public Transform AddMagicLimiteText;
	public Transform magicText;
	public Transform storeText;
	private int  magicLimit;
	private int storeLimit;
	void Awake()
		{
		KitchenRoom.Kitchen = Kitchen;
		KitchenRoom.Id = 0;
		GameKitchenMain.Instance.ActiveKitchen = Kitchen;

		
		//如果已满魔力上限，添加信息提示，下一关能增加多少上限
		int levelIndex = UserStatusManager.Instance.GetClearedLevel();
		magicLimit = 0;
		storeLimit = GameKitchenMain.Instance.GetNowStoreLimit();
		int nextLimit = magicLimit;
		// The search begins at the level after the highest cleared one. It advances while the
		// limit is unchanged and levels remain.
		levelIndex ++;
		while(nextLimit == magicLimit && levelIndex < GameLevelManager.Instance.GetLevelCount())
		{
			nextLimit = 0;
			levelIndex ++;
		}
		if(nextLimit > magicLimit)
		{
			UIUtility.SetText(AddMagicLimiteText,"通过关卡" + levelIndex + "后可增加" + (nextLimit - magicLimit) + "点上限");
		}
	}
	void Update()
	{
	}
	public void BeginProcess()
		{
			GameKitchenMain.Instance.GoToRecipeListUI();
		}
	
	
	public void AddMagic()
		{
			UserItemManager.Instance.TryToAddMagic(30);
				}
	
	public void AddStoreLimit()
	{
		int unlockTimes = UserStatusManager.Instance.GetKitchenStoreUnlockTimes();
		// unlockTimes + 1 prices the next purchase: after 2 unlocks, the formula is evaluated at
		// 3.
		int cost = (int)GameFormulaManager.GetResult(GameFormulaManager.FormulaName.KitchenAddStoreLimitCost,unlockTimes + 1);
		
		if(UserItemManager.Instance.TryRemoveItem(1,cost))
		{
			// Reached only when the cost in item 1 was removed; the unlock counter is then raised
			// and storeLimit grows by StoreLimitAddNum.
			UserStatusManager.Instance.AddKitchenStoreUnlockTimes();
			int addLimit = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.StoreLimitAddNum).Value;
			storeLimit += addLimit;
		}
		else
		{
			UIPopupPanel.Show("Hav't enough Diamond!  " + cost);
		}
	}
	public void OnCollectItem(int itemId)
	{
		activeCollectId = itemId;
		ShowCollectView(itemId);
	}
	public void OnCollectItemCount(int count)
	{
	}
	void ShowCollectView(int itemId)
	{
	}
	
}
