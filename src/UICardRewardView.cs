/*
 * Card reward popup. Setup shows the day count out of 7 with x100, or hides the day line and shows
 * x300 when days is negative. PostClose raises CardRewardPostCloseEvent only when the day line was
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelviRio;

public class CardRewardPostCloseEvent : CitrusGameEvent {
}

public class ShowCardRewardEvent : CitrusGameEvent {
	public int Days;
	public ShowCardRewardEvent(int days) {
		Days = days;
	}
}

public class UICardRewardView : UIMoveAnimationView {
	public Text rewardDay;
	public Text rewardCount;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void Setup(int days) {
		rewardDay.gameObject.SetActive(days >= 0);
		rewardDay.text = "DAYS: <color=#FE69D6FF>"+days.ToString()+"</color>/7";
		//传进来的days小于0，则显示300钻石，否则显示100钻石
		if (days < 0) {
			rewardCount.text = "x300";
		} else {
			rewardCount.text = "x100";
		}
	}


	public override void PostClose() {
		base.PostClose();
		if (rewardDay.gameObject.activeSelf) {
			CitrusEventManager.instance.Raise (new CardRewardPostCloseEvent());
		}
	}
}
