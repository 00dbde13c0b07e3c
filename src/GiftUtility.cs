/*
 * Redeems a gift link: UrlDown reads type and code from the URL, Verify sends the code to the gift
 * endpoint, and a zero error there triggers GetGift, which fetches rewards through BonusUtility
 * and adds them to the user's store. Status moves from Confirming to HasGift or NoGift as the
 * replies arrive, and noGiftType tells why no gift came.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public class GiftUtility : Singleton<GiftUtility> {

	public enum Status{
		NotUrl,
		Confirming,
		NoGift,
		HasGift
	}

	public enum NoGiftType{
		/// <summary>
		/// Starts at 16 so the server's nonzero error codes cast straight onto these values.
		/// </summary>
		NotExist = 16,
		RunOut,
		AlreadyGot,
		Channel,
		Error
	}

	private string _giftUrl = "gift/get";
	private string _bonusUrl = "bonus/get";

	private Status _status;
	public Status status 
	{
		get { return _status;}
	}

	private NoGiftType _noGiftTypy;
	public NoGiftType noGiftType
	{
		get {return _noGiftTypy;}
	}

	private string _code;
	private string _type;

	public void UrlDown(string url)
	{
		_status = Status.Confirming;
		string t = "type=";
		string c = "code=";
		if (url.Contains (t) && url.Contains (c) && url.Contains("&"))
		{
			// Type runs from after "type=" to the first "&", and code from after "code=" to the
			// end of the URL, so code must be the last parameter.
			int start = url.IndexOf (t) + t.Length;
			int end = url.IndexOf ("&");
			_type = url.Substring (start, end - start);

			start = url.IndexOf (c) + c.Length;
			end = url.Length;
			_code = url.Substring (start, end - start);

			Verify ();
		}
		else
		{
			NetWorkError ();
		}
	}

	private void Verify()
	{
		string channel = "Android";

		Dictionary<string, object> SendDic = new Dictionary<string, object>();
		SendDic.Add("ProjectName", "FenberioLite");
		SendDic.Add("UDID", Singleton<NetworkHost>.Instance.GetUDID());
		SendDic.Add("Channel", channel);
		SendDic.Add("Code", _code);

		StartCoroutine(NetWorkUtility.WWWCall(_giftUrl, 
			(obj) =>
			{
				// A reply without an "error" field changes nothing, leaving status at Confirming.
				if (obj.HasField("error"))
				{
					int errorcode = (int)(obj.GetField("error").n);
					if (errorcode != 0)
					{
						_noGiftTypy = (NoGiftType)errorcode;
						_status = Status.NoGift;
					}
					else
					{
						GetGift();
					}
				}
			}, 
			() => {NetWorkError();},
			SendDic, 10));
	}

	private void GetGift()
	{
		// Uses this singleton as the coroutine host; an empty or failed bonus reply ends as NoGift
		// with Error.
		BonusUtility.GetBonus(this, 
			(obj) =>
			{
				UserStatusManager.Instance.AddRewardList (obj);
				_status = Status.HasGift;
			}, 
			() => {NetWorkError();});
	}

	private void NetWorkError()
	{
		_status = Status.NoGift;
		_noGiftTypy = NoGiftType.Error;
	}

	private GiftType GetGiftType(string str)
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
