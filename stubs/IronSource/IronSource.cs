// Stand-in of the ironSource ads SDK: no ad is ever available; showing one raises the matching ...ShowFailedEvent, loads bring nothing.
using System;
using UnityEngine;

/// <summary>
/// Calls are accepted and do nothing, except: isRewardedVideoAvailable and isInterstitialReady
/// answer false, and showRewardedVideo / showInterstitial raise
/// IronSourceEvents.onRewardedVideoAdShowFailedEvent / onInterstitialAdShowFailedEvent at once.
/// Loads never finish (no loaded or load-failed event).
/// </summary>
public class IronSource
{
	static IronSource agent;

	IronSource()
	{
	}

	public static IronSource Agent
	{
		get
		{
			if (agent == null)
				agent = new IronSource();
			return agent;
		}
	}

	public static string unityVersion()
	{
		return "stand-in";
	}

	public void reportAppStarted()
	{
	}

	public void validateIntegration()
	{
	}

	public void setUserId(string userId)
	{
	}

	public void init(string appKey)
	{
		Debug.Log("IronSource stand-in: init; no ads will be available");
	}

	public void onApplicationPause(bool isPaused)
	{
	}

	/// <summary>No advertising id on this device: the empty string.</summary>
	public string getAdvertiserId()
	{
		return string.Empty;
	}

	public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
	{
	}

	public void displayBanner()
	{
	}

	public void hideBanner()
	{
	}

	public void loadInterstitial()
	{
	}

	public bool isInterstitialReady()
	{
		return false;
	}

	public void showInterstitial(string placementName)
	{
		IronSourceEvents.RaiseInterstitialAdShowFailed(IronSourceError.NotAvailable());
	}

	public bool isRewardedVideoAvailable()
	{
		return false;
	}

	public void showRewardedVideo()
	{
		IronSourceEvents.RaiseRewardedVideoAdShowFailed(IronSourceError.NotAvailable());
	}
}

public class IronSourceConfig
{
	static IronSourceConfig instance;

	IronSourceConfig()
	{
	}

	public static IronSourceConfig Instance
	{
		get
		{
			if (instance == null)
				instance = new IronSourceConfig();
			return instance;
		}
	}

	public void setClientSideCallbacks(bool status)
	{
	}
}

public class IronSourceError
{
	readonly int code;
	readonly string description;

	public IronSourceError(int errorCode, string errorDescription)
	{
		code = errorCode;
		description = errorDescription;
	}

	internal static IronSourceError NotAvailable()
	{
		return new IronSourceError(1, "No ads available (stand-in)");
	}

	public int getCode()
	{
		return code;
	}

	public string getDescription()
	{
		return description;
	}
}

public class IronSourcePlacement
{
	readonly string rewardName;
	readonly int rewardAmount;

	public IronSourcePlacement(string rewardName, int rewardAmount)
	{
		this.rewardName = rewardName;
		this.rewardAmount = rewardAmount;
	}

	public string getRewardName()
	{
		return rewardName;
	}

	public int getRewardAmount()
	{
		return rewardAmount;
	}
}

/// <summary>The SDK's callbacks. Only the two show-failed events are ever raised.</summary>
public class IronSourceEvents : MonoBehaviour
{
#pragma warning disable 0067 // never raised: no ad ever loads, opens or rewards
	public static event Action onBannerAdLoadedEvent;
	public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
	public static event Action onBannerAdClickedEvent;
	public static event Action onBannerAdScreenPresentedEvent;
	public static event Action onBannerAdScreenDismissedEvent;
	public static event Action onBannerAdLeftApplicationEvent;

	public static event Action onInterstitialAdReadyEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
	public static event Action onInterstitialAdShowSucceededEvent;
	public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static event Action onInterstitialAdClickedEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action onInterstitialAdClosedEvent;

	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;
#pragma warning restore 0067

	internal static void RaiseInterstitialAdShowFailed(IronSourceError error)
	{
		Action<IronSourceError> handler = onInterstitialAdShowFailedEvent;
		if (handler != null)
			handler(error);
	}

	internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error)
	{
		Action<IronSourceError> handler = onRewardedVideoAdShowFailedEvent;
		if (handler != null)
			handler(error);
	}
}
