/*
 * Requests bonus rewards for this device from the server and turns the reply into a RewardList.
 * GetBonus posts the project name, device UDID and app version through NetWorkUtility.WWWCall on
 * the helper's coroutine, walks BonusArray and then each bonus's Items, and maps each item's Type
 * text to a GiftType with GetGiftType.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public static class BonusUtility {
	private static string _bonusUrl = "bonus/get";

	public static void GetBonus(MonoBehaviour helper, System.Action<RewardList> resultAction, System.Action errorAction = null)
	{
		Dictionary<string, object> SendDic = new Dictionary<string, object>();
		SendDic.Add("ProjectName", "FenberioLite");
		SendDic.Add("UDID", Singleton<NetworkHost>.Instance.GetUDID());
		SendDic.Add("Version", Application.version);

		// Rewards from every bonus in the reply are merged into this one list; items missing Type
		// or Number, or failing Valid, are dropped.
		RewardList p = new RewardList();
		helper.StartCoroutine(NetWorkUtility.WWWCall(_bonusUrl, 
			(obj) =>
			{
				if (obj.HasField("BonusArray"))
				{
					List<JSONObject> bonusArray = obj.GetField("BonusArray").list;
					foreach (JSONObject bonus in bonusArray)
					{
						if (bonus.HasField("Items"))
						{
							List<JSONObject> items = bonus.GetField("Items").list;
							foreach (JSONObject item in items)
							{
								if (item.HasField("Type") && item.HasField("Number"))
								{
									MyReward r = new MyReward();
									r.type = GetGiftType(item.GetField("Type").str);
									// Number is truncated toward zero, so 2.9 becomes 2.
									r.value = (int)item.GetField("Number").n;
									if (r.Valid)
									{
										p.list.Add(r);
									}
								}
							}
						}
					}
				}

				// An empty result, from a missing BonusArray or from every item being dropped,
				// goes to errorAction, so resultAction always gets at least one reward.
				if (p.list.Count > 0)
				{
					resultAction(p);	
				}
				else
				{
					if (errorAction != null)
						errorAction();
				}
			},
			() => 
			{
				if (errorAction != null)
					errorAction();
			},
			SendDic, 10));
	}

	/// <summary>
	/// Matching is by substring and the first hit wins, in the order Coins, Hammers, Lives,
	/// UnlimitedLive; text matching none yields GiftType.error, which Valid rejects.
	/// </summary>
	private static GiftType GetGiftType(string str)
	{
		GiftType f = GiftType.error;
		if (str.Contains("Coins"))
		{
			f = GiftType.Coins;
		}
		else if (str.Contains("Hammers"))
		{
			f = GiftType.Hammers;
		}
		else if (str.Contains("Lives"))
		{
			f = GiftType.Lives;
		}
		else if (str.Contains("UnlimitedLive"))
		{
			f = GiftType.UnlimitedLive;
		}
		return f;
	}
}
