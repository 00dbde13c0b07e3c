/*
 * Renewal prompt for the weekly card. Show sets the renew status only when no status is set, and
 * Close resets only that status. ShowCardSale flags the close, so PostClose raises the weekly card
 * sale event.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UICardRenewView : UIMoveAnimationView {
	private bool bWillShowSale;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable() {
		// Reset on each enable so an earlier sale request doesn't carry over.
		bWillShowSale = false;
	}
	

	public void ShowCardSale(){
		bWillShowSale = true;
		Close();
	}


	public override void Show(){
		base.Show();

		if (UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.none) {
			UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.weekly_card_renew;
		}
	}

	public override void Close() {
		base.Close();
		if (UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.weekly_card_renew) {
			UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.none;
		}
	}

	public override void PostClose() {
		base.PostClose();
 
		if (bWillShowSale) {
			CitrusEventManager.instance.Raise ( new ShowWeeklyCardSaleEvent(UIWeeklyCardSaleView.ViewMode.WeeklyCard) );
		}
	}
}
