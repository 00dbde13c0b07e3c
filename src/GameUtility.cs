/*
 * Holds shared game helpers: weighted random picks, list padding, timed pooled effects, number and
 * price formatting, per-language font choices, weekday-based event timing and parsing of store
 * product ids, plus the MyReward and RewardList types that carry reward grants. The helpers are
 * static and keep no state of their own apart from isLowMemory; they read from UserStatusManager,
 * the localization manager, UnbiasedTime and the pack-sale table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;

public class GameUtility {
	public const int EventType = 2;
	public const float IphoneXTopOffset = 100f;
	public const int ChristmasLevelOffset = 10000;
	public const int SunflowerLevelOffset = 11000;
	public const int ChickLevelOffset = 12000;
	
	public static bool isLowMemory = false;

	/// <summary>
	/// Weighted pick: with probs {1, 3} the roll is 0 to 3, roll 0 returns contents[0] and rolls 1
	/// to 3 return contents[1]. Mismatched counts log an error and return default(T).
	/// </summary>
	public static T RandomFromList<T>(List<T> contents, List<int> probs)
	{
		if (contents.Count != probs.Count)
		{
			GameDebug.LogError("Not same count from contents and probs");
			return default(T);
		}

		int totalSum = 0;
		foreach (int i in probs)
		{
			totalSum += i;
		}
	
		int rd = UnityEngine.Random.Range(0, totalSum);
		int sum = 0;
		totalSum = 0;
		for (sum = 0; sum < probs.Count; sum++)
		{
			totalSum += probs [sum];
			if (rd < totalSum)
				break;
		}
		return contents[sum];
	}

	/// <summary>
	/// Same weighted roll as RandomFromList, returning the chosen index instead of the item.
	/// </summary>
	public static int GetRandomIndexFromList(List<int>probs)
	{
		int totalSum = 0;
		foreach (int i in probs)
		{
			totalSum += i;
		}

		int rd = UnityEngine.Random.Range(0, totalSum);
		int sum = 0;
		totalSum = 0;
		for (sum = 0; sum < probs.Count; sum++)
		{
			totalSum += probs [sum];
			if (rd < totalSum)
				break;
		}

		return sum;
	}

	/// <summary>
	/// Pads with defaultValue until index is valid: count 2 and index 4 add three items. For a
	/// reference type every added slot holds the same object.
	/// </summary>
	public static void AutoExpandList<T>(List<T> list, int index, T defaultValue) 
    {
		while(index >= list.Count)
        {
            list.Add(defaultValue);
        }
	}

    /// <summary>
    /// An effect that fails to load invokes cb at once and returns null. When timer is positive the
    /// effect is unloaded after timer seconds and cb runs then; otherwise the effect stays and cb
    /// is not called.
    /// </summary>
    public static GameObject PlayPooledAuto(string path, Transform parent, Vector3 worldPosition, Vector3 localScale, Quaternion localRot, Callback cb = null, float timer = 1.0f)
    {
        GameObject eff = GameMain.Instance.LoadObject(path);

        if (eff == null)
        {
            if (cb != null)
            {
                cb();
            }
            return null;
        }

        eff.transform.position = worldPosition;
        eff.transform.localScale = localScale;
        eff.transform.localRotation = localRot;

        // Parenting keeps the world position; the local scale is then set to one under the new
        // parent.
        eff.transform.SetParent(parent, true);
        eff.transform.localScale = Vector3.one;

        if (timer > 0)
        {
            UnityTimer.Start(GameMain.Instance, timer, () =>
            {
                GameMain.UnloadObject(eff);
                if (cb != null)
                {
                    cb();
                }
            });
        }
        return eff;
    }

	/// <summary>
	/// Values from 100000 up are divided by 1000 with integer truncation: 123456 gives "123K".
	/// </summary>
	public static string TransformToShorterForm(int number)
	{
		if (number < 100000)
			return number.ToString ();
		else
			return (number / 1000).ToString () + "K";
	}

	public static bool NeedUsingDefaultFont()
	{
		if (I2.Loc.LocalizationManager.CurrentLanguage == "Chinese (Simplified)" )
			return true;

		return false;
	}

	public static float GetFontScaleFactor()
	{
		if (I2.Loc.LocalizationManager.CurrentLanguage == "French (Standard)")
			return 0.78f;
		else if (I2.Loc.LocalizationManager.CurrentLanguage == "German (Standard)")
			return 0.8f;
		else if (I2.Loc.LocalizationManager.CurrentLanguage == "Spanish (Spain)")
			return 0.85f;
		return 1.0f;
	}

	public static string ShortenPriceString(string origin)
	{
		// Strips the leading run of letters from the uppercased text, so "usd4.99" gives "4.99";
		// text made only of letters comes back whole.
		origin = origin.ToUpper ();
		char[] chars = origin.ToCharArray ();
		if (chars.Length <= 0)
			return origin;

		int sCount = 0;
		for (int i = 0; i < chars.Length; ++i)
		{
			if (chars [i] < 'A' || chars [i] > 'Z')
			{
				sCount = i;
				break;
			}
		}
		return origin.Substring (sCount);
	}

	public static bool IsInThemeTime()
	{
		return false;
	}

	public static void UpdateWeeklyCardType()
	{
		// A stored type of 0 means none assigned yet; type 2 goes to A/B group 1 in its first
		// session, type 1 to everyone else, and the result is written back.
		int type = UserStatusManager.Instance.GetWeeklyCardType ();
		if (type == 0)
		{
			if (UserStatusManager.Instance.GetABTestId() == 1 && UserStatusManager.Instance.GetSessionCount() <= 1)
				type = 2;
			else
				type = 1;
		}

		UserStatusManager.Instance.SetWeeklyCardType (type);
	}

	/// <summary>
	/// The event runs over the weekend, Friday to Sunday, the days GetEventLeftDays counts down.
	/// </summary>
	public static bool IsInEventTime(System.DateTime current)
	{
		return current.DayOfWeek == DayOfWeek.Friday || current.DayOfWeek == DayOfWeek.Saturday || current.DayOfWeek == DayOfWeek.Sunday;
	}

	public static int WeekEndLeftDays()
	{
		// DayOfWeek counts Sunday as 0 and Saturday as 6, so Saturday gives 2, Sunday 1 and every
		// other day 0.
		int t;
		var destinationTime = UnbiasedTime.Instance.Now();

		t = (int) destinationTime.DayOfWeek;
		int left = 0;
		if( t == 0 )
		{
			left = 1;
		}
		else if (t == 6 )
		{
			left = 2;
		}

		return left;
	}

	public static int GetPackageIndex(string packageId)
	{
		// Strips the product prefix and subtracts one: "com.keplerlite.newpack3" gives 2. A
		// non-numeric remainder makes int.Parse throw.
		int index = int.Parse (packageId.Replace ("com.keplerlite.newpack", string.Empty)) - 1;

		return index;
	}

	public static GameDataPackSale GetPackageSale(string packageId)
	{
		// Linear scan returning the first sale whose PlayId matches, or null.
		foreach (System.Collections.Generic.KeyValuePair<int, GameDataManager.IDataWrapper> sale in GamePackSaleManager.Instance.PackSaleDic)
		{
			GameDataPackSale _sale = sale.Value as GameDataPackSale;
			if (_sale.PlayId == packageId)
				return _sale;
		}

		return null;
	}

	public static int GetEventLeftDays()
	{
		// Friday gives 3, Saturday 2 and Sunday 1; the other weekdays also give 1.
		int day = (int)UnbiasedTime.Instance.Now().DayOfWeek;

		if ( day == 0 )
			return 1;
		if ( day == 5 || day == 6 )
			return 8 - day;
		return ( 1 );
	}

	public static long CalculateTheDayAfterTick (long tick, System.DateTime current)
	{
		// The tick counts from DateTime.MinValue. The saved time is cut to midnight, so saving at
		// 15:00 and calling at 10:00 two days later gives 2 whole days plus 1, which is 3; the
		// same day gives 1.
		var saveTime = new System.DateTime (DateTime.MinValue.Ticks + tick);
		
		System.DateTime storeDate = new DateTime (saveTime.Year, saveTime.Month, saveTime.Day);
		long storeTickets = (long)(current - storeDate).TotalDays + 1;

		return storeTickets;
	}

	public static int SwitchDiamondIdToInt (string id)
	{
		int diamonds = 0;
		// A failed parse leaves 0; "com.keplerlite.diamond500" gives 500.
		Int32.TryParse (id.Replace ("com.keplerlite.diamond", string.Empty), out diamonds);
		return diamonds;
	}

	public static bool IsImageTestA ()
	{
		return false;
	}
}

public class MyReward
{
	public GiftType type;
	public int value;

	public MyReward()
	{
	}

	public bool Valid{
		get{
			return type != GiftType.error && value > 0;
		}
	}
}

public class RewardList
{
	public List<MyReward> list = new List<MyReward>();

	public RewardList ()
	{
	}

    /// <summary>
    /// Index i becomes the GiftType, so counts {0, 5} yield one reward of type (GiftType)1 with
    /// value 5; zero entries are skipped.
    /// </summary>
    public RewardList(int[] counts)
    {
        list.Clear();
        for (int i = 0; i < counts.Length; ++i)
        {
            if (counts[i] == 0)
                continue;
            MyReward r = new MyReward();
            r.type = (GiftType)i;
            r.value = counts[i];
            list.Add(r);
        }
    }
}
