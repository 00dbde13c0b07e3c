/*
 * Free-skin popup that closes itself when FreeSkinVideoEvent or FreeSkinVideoSkipEvent arrives, or
 * on resume when no rewarded ad is loaded. WatchVideo only disables the buttons and records the
 * daily ad count and UnbiasedTime ticks.
 */
using UnityEngine;

public class FreeSkinViewCloseEvent : PelviRio.CitrusGameEvent
{
}


public class FreeSkinVideoSkipEvent : PelviRio.CitrusGameEvent
{
}

public class UIFreeSkinView : UIMoveAnimationView {



    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Guards CommonPopupClose so the popup closes and raises FreeSkinViewCloseEvent at most once
    /// per show.
    /// </summary>
    bool bClose = false;
	public override void CommonPopupShow (bool bNoFade = false, PelviRio.Callback onClosed = null)
	{


		base.CommonPopupShow (bNoFade);
		// Reset after the base show so the next close goes through again.
		bClose = false;
	}

	void OnEnable()
	{
        PelviRio.CitrusEventManager.instance.AddListener<FreeSkinVideoEvent>(this.OnFreeSkinVideoEvent);
        PelviRio.CitrusEventManager.instance.AddListener<FreeSkinVideoSkipEvent>(this.OnFreeSkinVideoSkipEvent);
    }

	void OnDisable()
	{
        PelviRio.CitrusEventManager.instance.RemoveListener<FreeSkinVideoEvent>(this.OnFreeSkinVideoEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<FreeSkinVideoSkipEvent>(this.OnFreeSkinVideoSkipEvent);
    }
    // Buttons
    public void WatchVideo()
    {
    
        ToggleButtonActive(false);

        // count for today
        int adCount = UserStatusManager.Instance.GetFreeSkinAdCount();
        UserStatusManager.Instance.SetFreeSkinAdCount(adCount + 1);
        long ticks = UnbiasedTime.Instance.Now().Ticks;
        UserStatusManager.Instance.SetFreeSkinAdTicks(ticks);
    }

    public override void CommonPopupClose()
    {
        if (!bClose)
        {
            bClose = true;
            base.CommonPopupClose();
            PelviRio.CitrusEventManager.instance.Raise(new FreeSkinViewCloseEvent());
        }


    }
    private void OnFreeSkinVideoEvent(FreeSkinVideoEvent e)
    {
        CommonPopupClose();
    }
	/// <summary>
	/// On resume, an active popup with no rewarded ad ready closes; otherwise the buttons that
	/// WatchVideo disabled come back on.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus) {

			if (PoolBoss.IsActive(gameObject) && PelviRio.Singleton<AdsUtility>.Instance.HaveRewarded () == false) {
				CommonPopupClose ();
			} else {
				ToggleButtonActive (true);
			}

        }
	}

    private void OnFreeSkinVideoSkipEvent(FreeSkinVideoSkipEvent e)
    {
        CommonPopupClose();
    }
}
