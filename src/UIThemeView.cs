/*
 * Theme list popup that creates five inactive cells from a prefab on wake and runs a
 * restore-purchases flow as a coroutine. Showing the popup records an enter-theme trigger and then
 * runs Setup. The restore coroutine blocks input and asks the store controller to restore. It
 * waits for the controller's restore status, then verifies pending purchases from the social save
 * one at a time before unblocking input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;

using PelviRio;


public class UIThemeView : UIMoveAnimationView {

	public Transform Content;
	public GameObject CellPrefab;
	public List<RectTransform> topParts;
	public RectTransform scrollView;
	public GameObject circle;
	public GameObject restoreGroup;
	public AnimationCurve cellEnter;

	void Awake() {
		// The five cells are made once here, and their Button components are added to buttons.
		for (int i = 0; i < 5; i++) {
			// Passing false keeps the prefab's local layout values under Content instead of its
			// world position.
			var cell = Instantiate(CellPrefab, Content, false);
			cell.SetActive(false);
			buttons.Add( cell.GetComponent<Button>() );
		}
	}

	// Use this for initialization
	void Start () {
        restoreGroup.SetActive(false);
	}

	void OnEnable() {
        
	}

	void OnDisable() {
        
	}

	public override void CommonPopupShow(bool bNoFade = false, Callback onClosed = null) {
		// The base show runs first; the trigger is then stored and the list set up.
		base.CommonPopupShow(bNoFade, onClosed);
        UserStatusManager.Instance.SetEnterThemeTrigger(1L);
        Setup();
	}

    void Setup() {
    }

    void PreUIAnimation() {
	}
		
	// Update is called once per frame
	void Update () {
        
	}

    public void Restore() {
    }

    public override void ResetGrid() {
    }

	public override void PostClose() {
	}

    IEnumerator crRestoreProcess() {
        CitrusEventManager.instance.Raise(new BlockUserInput(true, true));
        AdsUtility.Instance.SwitchIAPStatus(true);
        NetworkHost.Instance.iapController.RestorePurchases();
        // Polls once per frame until the controller reports Restore or Finish.
        while (NetworkHost.Instance.iapController.restoreStatus != UnityIAPController.RestoreStatus.Restore
           && NetworkHost.Instance.iapController.restoreStatus != UnityIAPController.RestoreStatus.Finish)
        {
            yield return null;
        }
        if (NetworkHost.Instance.iapController.restoreStatus == UnityIAPController.RestoreStatus.Finish)
        {
            // Finish ends the coroutine here, with no verification and no status reset.
            yield break;
        }
        else if (NetworkHost.Instance.iapController.restoreStatus == UnityIAPController.RestoreStatus.Restore)
        {
            int iapCount = 0;
            // Drains the pending-verification dictionary. Each pass takes one entry and drops it
            // if it is not awaiting verification or has no tokens. Otherwise the entry is verified
            // and then removed.
            while (UserSocialManager.Instance.SocialSave.VerityIAPDic.Count > 0)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(true, true));
                AdsUtility.Instance.SwitchIAPStatus(true);
                IAPData data = null;
                // Only the first enumerated entry is taken; the foreach serves just to fetch one.
                foreach (string key in UserSocialManager.Instance.SocialSave.VerityIAPDic.Keys)
                {
                    data = UserSocialManager.Instance.SocialSave.VerityIAPDic[key];
                    break;
                }
                // Only entries in FinishPurchase or BeginVerify are verified; any other state is
                // discarded.
                if (data.State != IAPData.IAPState.FinishPurchase && data.State != IAPData.IAPState.BeginVerify)
                {
                    // Entries are removed by data.Receipt, so each key must equal its entry's
                    // Receipt or the loop keeps finding the same entry.
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                    continue;
                }
                if (data.tokens.Count == 0)
                {
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                    continue;
                }
                // Counts verified entries so that an empty restore can show a message afterwards.
                iapCount++;
                PelviRio.GameDebug.Log("I am dealing with one unfinished IAP");
                GameInitLoading.Instance.bDealingIAPs = true;
                // Records which receipt is being verified now.
                NetworkHost.Instance.currentReceiptID = data.Receipt;
                StartCoroutine(UserSocialManager.Instance.crVerify(data.Receipt, data.tokens, data.ItemID));
                // Waits for crVerify to move the entry's state out of the two pending states.
                while (data.State == IAPData.IAPState.FinishPurchase || data.State == IAPData.IAPState.BeginVerify)
                {
                    yield return null;
                }
                UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                // Then waits for bDealingIAPs to be cleared before taking the next entry.
                while (GameInitLoading.Instance.bDealingIAPs)
                    yield return null;
            }
            CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
            AdsUtility.Instance.SwitchIAPStatus(false);
            // When no entry was verified, the no-items message is shown.
            if (iapCount == 0)
                CitrusEventManager.instance.Raise(new ShowMessageEvent("You have no items to be restored", null));
            yield return new WaitForSeconds(1);
            // Resets the status to None after a one-second pause.
            NetworkHost.Instance.iapController.restoreStatus = UnityIAPController.RestoreStatus.None;
        }
    }
}
