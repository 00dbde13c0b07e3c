// Stand-in of the ironSource ads SDK: after init a rewarded video is always available and is watched to its end when
// shown; an interstitial is ready once loaded and is shown and closed; a loaded banner is shown until hidden. Nothing
// is drawn or fetched; the SDK's callbacks arrive on later frames through IronSourceEvents, one a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imitates the ironSource ads SDK with nothing fetched or drawn: init marks the agent initialized,
/// and each load or show queues its callbacks through IronSourceEvents, whose DontDestroyOnLoad
/// object raises one queued callback per Update frame. interstitialReady and bannerLoaded become
/// true only when the queued load callback runs, so they stay false until a later frame.
/// </summary>
public class IronSource
{
	static IronSource agent;

	bool initialized;
	bool interstitialReady;
	bool bannerLoaded;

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

	/// <summary>Whether a banner is on the screen now.</summary>
	public static bool BannerShown { get; private set; }

	public static string unityVersion()
	{
		// Gives a fixed text, unlike the real SDK, which reports its plugin version.
		return "stand-in";
	}

	public void reportAppStarted()
	{
	}

	/// <summary>
	/// Does nothing here, unlike the real SDK, which logs its integration checks.
	/// </summary>
	public void validateIntegration()
	{
	}

	public void setUserId(string userId)
	{
	}

	/// <summary>Starts the SDK: a rewarded video becomes available.</summary>
	public void init(string appKey)
	{
		initialized = true;
		IronSourceEvents.RewardedVideoAvailable();
	}

	public void onApplicationPause(bool isPaused)
	{
	}

	/// <summary>No advertising id on this device: the empty string.</summary>
	public string getAdvertiserId()
	{
		return string.Empty;
	}

	/// <summary>Loads a banner and shows it when it is loaded.</summary>
	public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
	{
		if (!initialized)
		{
			IronSourceEvents.BannerLoadFailed(IronSourceError.NotInitialized());
			return;
		}
		IronSourceEvents.BannerLoaded(() =>
		{
			bannerLoaded = true;
			BannerShown = true;
		});
	}

	public void displayBanner()
	{
		if (bannerLoaded)
			BannerShown = true;
	}

	public void hideBanner()
	{
		BannerShown = false;
	}

	public void loadInterstitial()
	{
		if (!initialized)
		{
			IronSourceEvents.InterstitialLoadFailed(IronSourceError.NotInitialized());
			return;
		}
		IronSourceEvents.InterstitialLoaded(() => interstitialReady = true);
	}

	public bool isInterstitialReady()
	{
		return interstitialReady;
	}

	/// <summary>Shows the loaded interstitial, which is then used up; without one the show fails.</summary>
	public void showInterstitial(string placementName)
	{
		if (!interstitialReady)
		{
			IronSourceEvents.InterstitialShowFailed(IronSourceError.NotReady());
			return;
		}
		interstitialReady = false;
		IronSourceEvents.InterstitialShown();
	}

	public bool isRewardedVideoAvailable()
	{
		// True as soon as init was called and for every later show, unlike the real SDK, where
		// availability follows whether a video has loaded.
		return initialized;
	}

	/// <summary>Plays the video to its end: opened, started, ended, rewarded, closed.</summary>
	public void showRewardedVideo()
	{
		if (!initialized)
		{
			IronSourceEvents.RewardedVideoShowFailed(IronSourceError.NotInitialized());
			return;
		}
		IronSourceEvents.RewardedVideoWatched(new IronSourcePlacement("Virtual Item", 1));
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

	internal static IronSourceError NotInitialized()
	{
		return new IronSourceError(508, "Init has not been called");
	}

	internal static IronSourceError NotReady()
	{
		return new IronSourceError(509, "No ads to show");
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

/// <summary>The SDK's callbacks, and the object that delivers them: one queued callback each frame.</summary>
public class IronSourceEvents : MonoBehaviour
{
#pragma warning disable 0067 // the clicked and screen events need a user's tap on an ad, which never comes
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

	static IronSourceEvents instance;
	static readonly Queue<Action> queue = new Queue<Action>();

	internal static void RewardedVideoAvailable()
	{
		Later(() => Raise(onRewardedVideoAvailabilityChangedEvent, true));
	}

	internal static void RewardedVideoWatched(IronSourcePlacement placement)
	{
		Later(() => Raise(onRewardedVideoAdOpenedEvent));
		Later(() => Raise(onRewardedVideoAdStartedEvent));
		Later(() => Raise(onRewardedVideoAdEndedEvent));
		Later(() => Raise(onRewardedVideoAdRewardedEvent, placement));
		Later(() => Raise(onRewardedVideoAdClosedEvent));
	}

	internal static void RewardedVideoShowFailed(IronSourceError error)
	{
		Later(() => Raise(onRewardedVideoAdShowFailedEvent, error));
	}

	internal static void InterstitialLoaded(Action load)
	{
		Later(() =>
		{
			load();
			Raise(onInterstitialAdReadyEvent);
		});
	}

	internal static void InterstitialLoadFailed(IronSourceError error)
	{
		Later(() => Raise(onInterstitialAdLoadFailedEvent, error));
	}

	internal static void InterstitialShown()
	{
		Later(() => Raise(onInterstitialAdOpenedEvent));
		Later(() => Raise(onInterstitialAdShowSucceededEvent));
		Later(() => Raise(onInterstitialAdClosedEvent));
	}

	internal static void InterstitialShowFailed(IronSourceError error)
	{
		Later(() => Raise(onInterstitialAdShowFailedEvent, error));
	}

	internal static void BannerLoaded(Action load)
	{
		Later(() =>
		{
			load();
			Raise(onBannerAdLoadedEvent);
		});
	}

	internal static void BannerLoadFailed(IronSourceError error)
	{
		Later(() => Raise(onBannerAdLoadFailedEvent, error));
	}

	static void Later(Action callback)
	{
		if (instance == null)
		{
			GameObject host = new GameObject("IronSourceEvents");
			DontDestroyOnLoad(host);
			instance = host.AddComponent<IronSourceEvents>();
		}
		queue.Enqueue(callback);
	}

	static void Raise(Action handler)
	{
		if (handler != null)
			handler();
	}

	static void Raise<T>(Action<T> handler, T argument)
	{
		if (handler != null)
			handler(argument);
	}

	void Update()
	{
		if (queue.Count > 0)
			queue.Dequeue()();
	}
}
