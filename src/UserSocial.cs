/*
 * Holds a player's social state (friend IDs, pending friend, stamina and level-unlock messages,
 * notices, score caches and in-app purchase records) and persists part of it through the ES2
 * reader and writer that the UserData base passes to Read and Write. The six MessageData lists
 * share one upsert and remove path keyed by friend id plus an int value. The per-kind Set and
 * Remove wrappers feed that path, and so does SetSocialInfos, which turns server id lists and JSON
 * strings into entries. Purchase records sit in VerityIAPDic keyed by receipt, and most changes to
 * them call Save at once. FriendInfoDic, the score dictionaries, the friend lists and imageDic are
 * not part of Read or Write, so they live only in memory. MessageData is the record those lists
 * hold, time-stamped when it is created.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public class UserSocial : UserData
{
	/// <summary>
	/// Returned by GetFileName, so every UserSocial instance uses this one file name; the id given
	/// to the constructor goes to the base.
	/// </summary>
	public static string SaveName = "UserSocial";
	public static int LeaderBoardMax = 10;
	
	public List<MessageData> AddFriends = new List<MessageData>();
	public List<MessageData> RequestFriends = new List<MessageData>();
	public List<MessageData> AddStaminas = new List<MessageData>();
	public List<MessageData> RequestStaminas = new List<MessageData>();
	public List<MessageData> AddUnloakLevels = new List<MessageData>();
	public List<MessageData> RequestUnloakLevels = new List<MessageData>();

	/// <summary>
	/// Tag names for the persisted fields; Read and Write pass each one through TagWithId, so the
	/// same name must be used on both sides or the saved value is not found.
	/// </summary>
	protected string mAddFriendsName = "AddFriends";
	protected string mRequestsName = "RequestFriends";
	protected string mAddStaminasName = "AddStaminas";
	protected string mRequestStaminasName = "RequestStaminas";
	protected string mAddUnloakLevelsName = "AddUnloakLevels";
	protected string mRequestUnloakLevelsName = "RequestUnloakLevels";

	/// <summary>
	/// Highest notice ID seen so far: AddNotices raises it and SetNoticeID overwrites it; it is
	/// saved under mNoticeIDName.
	/// </summary>
	long mNoticeID = 0;
	private string mFriendIdDicName = "FriendIDs";
	private string mNoticeIDName = "NoticeID";
	private string mNoticesName = "Notices";
	private string mReceiveStaminaCount = "ReceiveStaminaCount";
	private string mRequestStaminaFacebookIds = "RequestStaminaFacebookIds";
	private string mSendStaminaFacebookIds = "SendStaminaFacebookIds";
	private string mRequestUnlockFacebookIds = "RequestUnlockFacebookIds";
	private string mHelpedFriends = "HelpedFriends";
	private string mHelpedFriendsImage = "HelpedFriendsImage";
    private string mVerityIAPsName = "VerityIAPDic";
    private string mHWIAPsName = "HWIAPDic";

	public bool bHavePublishPermission = false;
	public int ReceiveStaminaCount = 0;
	public List<string> RequestStaminaFacebookIds = new List<string>();
	public List<string> SendStaminaFacebookIds = new List<string>();
	public List<string> RequestUnlockFacebookIds = new List<string>();
	public List<string> HelpedFriends = new List<string>();
	public Dictionary<string, string> HelpedFriendsImage = new Dictionary<string, string>();
	public List<string> FriendIDs = new List<string>();
	public List<NoticeData> Notices = new List<NoticeData>();
	/// <summary>
	/// Cache keyed by FriendInfo.UDID and filled by SetFriendInfos; Read and Write here do not
	/// include it.
	/// </summary>
	public Dictionary<string, FriendInfo> FriendInfoDic = new Dictionary<string, FriendInfo>();
	/// <summary>
	/// Per-level score lists keyed by level id string; a Set call replaces the whole list for that
	/// level, it never merges.
	/// </summary>
	public Dictionary<string, List<FriendScore>> FriendScoreDic = new Dictionary<string, List<FriendScore>>();
	public Dictionary<string, List<FriendScore>> WorldScoreDic = new Dictionary<string, List<FriendScore>>();
    public List<object> PendingFriendList = new List<object>();
    public List<object> CurrentFriendList = new List<object>();
    public Dictionary<string, object> CurrentFriendDictionary = new Dictionary<string, object>();
    public List<object> RequestsList = new List<object>();

	public List<TeamMember> TeamMembers = new List<TeamMember>();
	public List<ChatInfo> ChatInfos = new List<ChatInfo>();

	public List<JSONObject> ExtraLives = new List<JSONObject>();
	public Dictionary<int, string> FriendProgress = new Dictionary<int, string>();
    public Dictionary<string, Texture2D> imageDic = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Purchase records keyed by IAPData.Receipt; SetIAPData and SetIAPState write the file after
	/// each change.
	/// </summary>
	public Dictionary<string, IAPData> VerityIAPDic = new Dictionary<string, IAPData>();
    public Dictionary<string, string> HWUnfinished = new Dictionary<string, string>();

	public UserSocial(int id) : base(id)
	{
		
	}

	/// <summary>
	/// Each value is read only when its tag exists, so a save without that tag keeps the field's
	/// initial value, such as an empty list or zero, instead of failing.
	/// </summary>
	public override void Read(ES2Reader reader)
	{
		if (TagExists(mAddFriendsName))
		{
			AddFriends = reader.ReadList<MessageData>(TagWithId(mAddFriendsName));
		}

		if (TagExists(mRequestsName))
		{
			RequestFriends = reader.ReadList<MessageData>(TagWithId(mRequestsName));
		}

		if (TagExists(mAddStaminasName))
		{
			AddStaminas = reader.ReadList<MessageData>(TagWithId(mAddStaminasName));
		}

		if (TagExists(mRequestStaminasName))
		{
			RequestStaminas = reader.ReadList<MessageData>(TagWithId(mRequestStaminasName));
		}

		if (TagExists(mAddUnloakLevelsName))
		{
			AddUnloakLevels = reader.ReadList<MessageData>(TagWithId(mAddUnloakLevelsName));
		}

		if (TagExists(mRequestUnloakLevelsName))
		{
			RequestUnloakLevels = reader.ReadList<MessageData>(TagWithId(mRequestUnloakLevelsName));
		}

		if (TagExists(mReceiveStaminaCount))
		{
			ReceiveStaminaCount = reader.Read<int>(TagWithId(mReceiveStaminaCount));
		}

		if (TagExists(mRequestStaminaFacebookIds))
		{
			RequestStaminaFacebookIds = reader.ReadList<string>(TagWithId(mRequestStaminaFacebookIds));
		}

		if (TagExists(mSendStaminaFacebookIds))
		{
			SendStaminaFacebookIds = reader.ReadList<string>(TagWithId(mSendStaminaFacebookIds));
		}

		if (TagExists(mRequestUnlockFacebookIds))
		{
			RequestUnlockFacebookIds = reader.ReadList<string>(TagWithId(mRequestUnlockFacebookIds));
		}

		if (TagExists(mHelpedFriends))
		{
			HelpedFriends = reader.ReadList<string>(TagWithId(mHelpedFriends));
		}
			
		if (TagExists(mHelpedFriendsImage))
		{
			HelpedFriendsImage = reader.ReadDictionary<string, string>(TagWithId(mHelpedFriendsImage));
		}
		
		if(TagExists(mFriendIdDicName))
		{
			FriendIDs = reader.ReadList<string>(TagWithId(mFriendIdDicName));
		}
		
		if(TagExists(mNoticeIDName))
		{
			mNoticeID = reader.Read<long>(TagWithId(mNoticeIDName));
		}
		
		if(TagExists(mNoticesName))
		{
			Notices = reader.ReadList<NoticeData>(TagWithId(mNoticesName));
		}

		if(TagExists(mVerityIAPsName))
		{
			VerityIAPDic = reader.ReadDictionary<string, IAPData>(TagWithId(mVerityIAPsName));
		}

        if (TagExists(mHWIAPsName))
        {
            HWUnfinished = reader.ReadDictionary<string, string>(TagWithId(mHWIAPsName));
        }
	}

	/// <summary>
	/// Writes every tag on each call, including empty collections, so the next Read finds all of
	/// them.
	/// </summary>
	public override void Write(ES2Writer writer)
	{
		writer.Write<MessageData>(AddFriends, TagWithId(mAddFriendsName));
		writer.Write<MessageData>(RequestFriends, TagWithId(mRequestsName));
		writer.Write<MessageData>(AddStaminas, TagWithId(mAddStaminasName));
		writer.Write<MessageData>(RequestStaminas, TagWithId(mRequestStaminasName));
		writer.Write<MessageData>(AddUnloakLevels, TagWithId(mAddUnloakLevelsName));
		writer.Write<MessageData>(RequestUnloakLevels, TagWithId(mRequestUnloakLevelsName));
		writer.Write<int>(ReceiveStaminaCount, TagWithId(mReceiveStaminaCount));
		writer.Write<string>(RequestStaminaFacebookIds, TagWithId(mRequestStaminaFacebookIds));
		writer.Write<string>(SendStaminaFacebookIds, TagWithId(mSendStaminaFacebookIds));
		writer.Write<string>(RequestUnlockFacebookIds, TagWithId(mRequestUnlockFacebookIds));
		writer.Write<string>(HelpedFriends, TagWithId(mHelpedFriends));
		writer.Write<string, string>(HelpedFriendsImage, TagWithId(mHelpedFriendsImage));

		writer.Write<string>(FriendIDs, TagWithId(mFriendIdDicName));
		writer.Write<long>(mNoticeID, TagWithId(mNoticeIDName));
		writer.Write<NoticeData>(Notices, TagWithId(mNoticesName));
		writer.Write<string, IAPData>(VerityIAPDic, TagWithId(mVerityIAPsName));
		writer.Write<string, string>(HWUnfinished, TagWithId(mHWIAPsName));
	}

	/// <summary>
	/// Runs the base reset first, then zeroes the notice ID and stamina count and clears the daily
	/// id lists, HelpedFriends and the image map; the message lists, Notices and purchase records
	/// are left as they are.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		mNoticeID = 0;
		ReceiveStaminaCount = 0;
		RequestStaminaFacebookIds.Clear();
		SendStaminaFacebookIds.Clear();
		RequestUnlockFacebookIds.Clear();
		HelpedFriends.Clear();
		HelpedFriendsImage.Clear();
	}

	protected override string GetFileName()
	{
		return SaveName;
	}

	#region Friends
	/// <summary>
	/// Keeps FriendIDs free of duplicates; adding an id already present does nothing.
	/// </summary>
	public void AddFriend(string id)
	{
		if(FriendIDs.Contains(id))
		{
			return;
		}
		FriendIDs.Add(id);
	}

	public void DelFriend(string id)
	{
		if(!FriendIDs.Contains(id))
		{
			return;
		}
		FriendIDs.Remove(id);
	}

    /// <summary>
    /// Replaces the list with a copy of the given ids, with no de-duplication; because Clear runs
    /// before the copy, passing FriendIDs itself leaves it empty.
    /// </summary>
    public void SetFriends(List<string> friendIDs)
	{
		FriendIDs.Clear();
		FriendIDs.AddRange(friendIDs.ToArray());
	}

	/// <summary>
	/// Upserts by UDID: an existing entry is overwritten by the new object, and friends not in the
	/// list stay cached.
	/// </summary>
	public void SetFriendInfos(List<FriendInfo> friends)
	{
		foreach(FriendInfo friend in friends)
		{
			if(FriendInfoDic.ContainsKey(friend.UDID))
			{
				FriendInfoDic[friend.UDID] = friend;
			}
			else
			{
				FriendInfoDic.Add(friend.UDID, friend);
			}
		}
	}

	/// <summary>
	/// Returns false and a null friend when the id is not cached.
	/// </summary>
	public bool TrytoGetFriendInfo(string id, out FriendInfo friend)
	{
		if(FriendInfoDic.ContainsKey(id))
		{
			friend = FriendInfoDic[id];
			return true;
		}
		
		friend = null;
		return false;
	}
	#endregion

	#region Messages
	/// <summary>
	/// Upsert keyed on the pair (FriendUDID, Value), touching only the first match. For example,
	/// with (abc, 0, Request) already in AddFriends, SetAddFriends("abc", Confirm) changes that
	/// entry's State to 1 and adds nothing. An existing entry keeps its original TimeTicks.
	/// </summary>
	private void SetMessageDatas(List<MessageData> list, string id, int value, byte state)
	{
		int index = list.FindIndex(data => data.FriendUDID == id && data.Value == value);
		if(index >= 0)
		{
			list[index].State = state;
		}
		else
		{
			list.Add(new MessageData(id, value, state));
		}
	}
	/// <summary>
	/// Removes only the first entry matching (id, value); an absent pair is ignored.
	/// </summary>
	private void RemoveMessageDatas(List<MessageData> list, string id, int value)
	{
		int index = list.FindIndex(data => data.FriendUDID == id && data.Value == value);
		if(index >= 0)
		{
			list.RemoveAt(index);
		}
	}
	#endregion

	#region Add Friends
	/// <summary>
	/// Friend and stamina messages always use value 0, so each friend has at most one entry per
	/// list.
	/// </summary>
	public void SetAddFriends(string id, MessageData.MState state = MessageData.MState.Request)
	{
		SetMessageDatas(AddFriends, id, 0, (byte)state);
	}
	public void RemoveAddFriend(string id)
	{
		RemoveMessageDatas(AddFriends, id, 0);
	}
	#endregion

	#region Request Friends
	public void SetRequestFriends(string id, MessageData.MState state = MessageData.MState.Request)
	{
		SetMessageDatas(RequestFriends, id, 0, (byte)state);
	}
	public void RemoveRequestFriend(string id)
	{
		RemoveMessageDatas(RequestFriends, id, 0);
	}
	#endregion

	#region Add Stamina
	public void SetAddStaminas(string id, MessageData.MState state = MessageData.MState.Request)
	{
		SetMessageDatas(AddStaminas, id, 0, (byte)state);
	}
	public void RemoveAddStaminas(string id)
	{
		RemoveMessageDatas(AddStaminas, id, 0);
	}
	#endregion

	#region Request Stamina
	public void SetRequestStaminas(string id, MessageData.MState state = MessageData.MState.Request)
	{
		SetMessageDatas(RequestStaminas, id, 0, (byte)state);
		AddRequestStaminaTimes(1);
	}
	public void RemoveRequestStaminas(string id)
	{
		RemoveMessageDatas(RequestStaminas, id, 0);
	}
	#endregion

	#region Add Unlock Level
	/// <summary>
	/// The level id is the message value, so one friend can have one entry per level; the cast
	/// keeps only the low 32 bits of the long, and Remove compares against that int.
	/// </summary>
	public void SetAddUnloakLevels(string id, long levelId, MessageData.MState state = MessageData.MState.Request)
	{
		SetMessageDatas(AddUnloakLevels, id, (int)levelId, (byte)state);
	}
	public void RemoveAddUnloakLevel(string id, int levelId)
	{
		RemoveMessageDatas(AddUnloakLevels, id, levelId);
	}
	#endregion

	#region Request Unlock Level
	public void SetRequestUnloakLevels(string id, long levelId, MessageData.MState state = MessageData.MState.Request)
	{
		SetMessageDatas(RequestUnloakLevels, id, (int)levelId, (byte)state);
	}
	public void RemoveRequestUnloakLevel(string id, int levelId)
	{
		RemoveMessageDatas(RequestUnloakLevels, id, levelId);
	}
	#endregion

	#region
	#region
	#region Stement Return
	public bool CouldReturnStamina(string udid)
	{
		return true;
	}
	
	public void SetReturnStamina(string udid)
	{
		return;
	}
	#endregion
	
	#region 
	public bool CouldAddRequestStaminaTime(int num)
	{
		return true;
	}
	public bool CouldAddObtainStaminaTime(int num)
	{
		return true;
	}
	#endregion
	
	#region
	public int GetRequestStaminaTimes()
	{
		return 0;
	}
	public int GetObtainStaminaTimes()
	{
		return 0;
	}
	#endregion
	
	#region
	public void AddRequestStaminaTimes(int num)
	{
		return;
	}
	public void AddObtainStaminaTimes(int num)
	{
		return;
	}
	#endregion
	#endregion
	#endregion
	
	#region Social
	/// <summary>
	/// Applies one batch of server results in a fixed order: friend requests, friend confirmations,
	/// stamina requests, stamina confirmations, unlock requests and unlock results, then removes
	/// ignored stamina entries. Because removal runs last, an id present in both
	/// requestStaminaResultUDIDs and IgnoreStaminaUDIDs ends up with no AddStaminas entry.
	/// </summary>
	public void SetSocialInfos(List<string> requestFriendUDIDs, List<string> requestFriendResultUDIDs, 
	                                  List<string> requestStaminaUDIDs, List<string> requestStaminaResultUDIDs, 
	                                  List<string> UnlockLevels, List<string> UnlockLevelResults, List<string> IgnoreStaminaUDIDs)
	{
		foreach(string id in requestFriendUDIDs)
		{
			SetRequestFriends(id, MessageData.MState.Request);
		}
		foreach(string id in requestFriendResultUDIDs)
		{
			SetAddFriends(id, MessageData.MState.Confirm);
		}
		foreach(string id in requestStaminaUDIDs)
		{
			SetRequestStaminas(id, MessageData.MState.Request);
		}
		foreach(string id in requestStaminaResultUDIDs)
		{
			SetAddStaminas(id, MessageData.MState.Confirm);
		}

		foreach(string content in UnlockLevels)
		{
			// Each entry is a JSON object with UDID and LevelId; MiniJSON gives whole numbers back
			// as a boxed long, which the (long) unboxing needs, and a missing key throws from the
			// indexer.
			var data = Json.Deserialize(content) as Dictionary<string, object>;
			SetRequestUnloakLevels(data["UDID"] as string, (long)data["LevelId"], MessageData.MState.Request);
		}
		foreach(string content in UnlockLevelResults)
		{
			var data = Json.Deserialize(content) as Dictionary<string, object>;
			SetAddUnloakLevels(data["UDID"] as string, (long)data["LevelId"], MessageData.MState.Request);
		}
		foreach(string id in IgnoreStaminaUDIDs)
		{
			RemoveAddStaminas(id);
		}
	}
	#endregion

	/// <summary>
	/// Adds each notice not already present (by NoticeData's own equality), marks it unread and
	/// raises mNoticeID to the largest parsed NoticeId. For example, with mNoticeID 5, adding
	/// notices "3" and "8" leaves it at 8.
	/// </summary>
	public void AddNotices(List<NoticeData> datas)
	{
		foreach(NoticeData data in datas)
		{
			if(!Notices.Contains(data))
			{
				data.HadRead = false;
				Notices.Add(data);
				
				// long.Parse throws on a non-numeric NoticeId; the notice has already been added
				// by then, and later items in the batch are not processed.
				long noticeID = long.Parse(data.NoticeId);
				if(mNoticeID < noticeID)
				{
					mNoticeID = noticeID;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the live list, not a copy, so the caller's edits change the saved notices.
	/// </summary>
	public List<NoticeData> GetNotices()
	{
		return Notices;
	}

	public long GetNoticeID()
	{
		return mNoticeID;
	}

	public void SetNoticeID(long nID)
	{
		mNoticeID = nID;
	}

	/// <summary>
	/// Replaces the cached list for the level; the list object is stored as given, not copied.
	/// </summary>
	public void SetFriendScores(string levelId, List<FriendScore> scores)
	{
		if(FriendScoreDic.ContainsKey(levelId))
		{
			FriendScoreDic[levelId] = scores;
		}
		else
		{
			FriendScoreDic.Add(levelId, scores);
		}
	}
	public bool TrytoGetFriendScores(string levelId, out List<FriendScore> outScores)
	{
		if(FriendScoreDic.ContainsKey(levelId))
		{
			outScores = FriendScoreDic[levelId];
			return true;
		}

		outScores = null;
		return false;
	}
	
	public void SetWorldScores(string levelId, List<FriendScore> scores)
	{
		if(WorldScoreDic.ContainsKey(levelId))
		{
			WorldScoreDic[levelId] = scores;
		}
		else
		{
			WorldScoreDic.Add(levelId, scores);
		}
	}
	public bool TrytoGetWorldScores(string levelId, out List<FriendScore> outScores)
	{
		if(WorldScoreDic.ContainsKey(levelId))
		{
			outScores = WorldScoreDic[levelId];
			return true;
		}
		
		outScores = null;
		return false;
	}
	
	/// <summary>
	/// Upserts by receipt and writes the file at once, so the purchase record survives a restart
	/// before verification ends.
	/// </summary>
	public void SetIAPData(IAPData data)
	{
		if(!VerityIAPDic.ContainsKey(data.Receipt))
		{
			VerityIAPDic.Add(data.Receipt, data);
		}
		else
		{
			VerityIAPDic[data.Receipt] = data;
		}
		Save();
	}

	public IAPData GetIAPData(string receipt)
	{
		IAPData data = null;
		if(VerityIAPDic.ContainsKey(receipt))
		{
			data = VerityIAPDic[receipt];
		}
		return data;
	}

	/// <summary>
	/// Changes the stored object in place and saves; an unknown receipt is ignored with no save.
	/// </summary>
	public void SetIAPState(string receipt, IAPData.IAPState s)
	{
		if(VerityIAPDic.ContainsKey(receipt))
		{
			IAPData data = VerityIAPDic[receipt];
			data.State = s;
			Save();
		}
	}

	/// <summary>
	/// An unknown receipt reports End, the same as a finished purchase.
	/// </summary>
	public IAPData.IAPState GetIAPState(string receipt)
	{
		if(VerityIAPDic.ContainsKey(receipt))
		{
			return VerityIAPDic[receipt].State;
		}
		return IAPData.IAPState.End;
	}

	/// <summary>
	/// Done means a final state: Verified, Failed, CancelPurchase or End. The receipt must already
	/// be in VerityIAPDic, because the indexer throws KeyNotFoundException for an unknown key.
	/// </summary>
	public bool ReceiptDone(string receipt)
	{
		IAPData data = VerityIAPDic[receipt];
		if(data.State == IAPData.IAPState.Verified 
		   || data.State == IAPData.IAPState.Failed 
		   || data.State == IAPData.IAPState.CancelPurchase
		   || data.State == IAPData.IAPState.End
		   )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Waiting means a purchase still in progress: Verifying, FinishPurchase, BeginVerify or
	/// DelayPurchase. An unknown receipt returns false, and states not listed here are neither
	/// waiting nor done.
	/// </summary>
	public bool ReceiptWaiting(string receipt)
	{
		if(!VerityIAPDic.ContainsKey(receipt))
		{
			return false;	
		}
		IAPData data = VerityIAPDic[receipt];
		if(data.State == IAPData.IAPState.Verifying 
		   || data.State == IAPData.IAPState.FinishPurchase 
		   || data.State == IAPData.IAPState.BeginVerify 
		   || data.State == IAPData.IAPState.DelayPurchase
		   )
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Daily rollover: resets the received-stamina count and the three per-day Facebook id lists,
    /// then saves; HelpedFriends and its image map are kept.
    /// </summary>
    public void UpdatePerDay()
    {
        ReceiveStaminaCount = 0;
        RequestStaminaFacebookIds.Clear();
        RequestUnlockFacebookIds.Clear();
        SendStaminaFacebookIds.Clear();
        Save();
    }
}

/// <summary>
/// One pending social message: who it concerns, an int payload (0, or a level id for unlocks), a
/// state byte holding an MState value and a creation timestamp.
/// </summary>
public class MessageData
{
	/// <summary>
	/// Stored as a byte in State, so Request is 0, Confirm 1 and Ignore 2.
	/// </summary>
	public enum MState
	{
		Request = 0,
		Confirm,
		Ignore,
	}

	public string FriendUDID = "";
	public int Value = 0;
	public byte State = 0;
	public long TimeTicks = 0;
	
	public MessageData(string id, int v, byte s = 0)
	{
		FriendUDID = id;
		Value = v;
		State = s;
		// Stamped once from UnbiasedTime.Instance.Now() when the message is built; later state
		// changes through SetMessageDatas keep this time.
		TimeTicks = UnbiasedTime.Instance.Now().Ticks;
	}
}
