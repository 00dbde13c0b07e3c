/*
 * Sale-banner view that logs its opening and, when details are requested, closes itself, marks the
 * diamond status as coming from the sale banner and raises ShowDiamondEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIStarterPackTrigger : UIMoveAnimationView {

    /// <summary>
    /// Cleared on each Show and set only by ShowDiamondView, so HaveShownDiamondView reports
    /// whether details were requested since the last Show.
    /// </summary>
    bool bShouldShowDiamondView;

	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    public override void Show()
    {
        base.Show();
        bShouldShowDiamondView = false;

        Singleton<BIUtility>.Instance.LinkPackage("onsale_open");
    }

    public void ShowDiamondView()
    {
        Singleton<BIUtility>.Instance.LinkPackage("button_detail");
        bShouldShowDiamondView = true;
        Close();

        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.on_sale_banner;
        CitrusEventManager.instance.Raise(new ShowDiamondEvent(true));
    }

    public override void PostClose()
    {
        base.PostClose();
    }

    public bool HaveShownDiamondView()
    {
        return bShouldShowDiamondView;
    }
}
