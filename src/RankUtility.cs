/*
 * Uses Unity WWW coroutines to talk to a JSON ranking server: it posts level scores, fetches world
 * ranks and pushes the player's name and picture. A second endpoint returns friends' scores in
 * blocks of ten levels. Each request carries the project name, an empty token and a user-info map,
 * and nothing is sent without a current user id. Results become FriendScore lists, are merged with
 * the player's own best, cached in the social save and announced with FetchRankCompleteEvent; on
 * failure, a list holding only the player's own score is announced instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Text;
using PelviRio;
using PelviRio.UI;

public class RankUtility : Singleton<RankUtility>
{
	private const string BaseRankUrl = "https://rank-server.example:8443/";
    private const string ProjectName = "Fenberio";
	/// <summary>
	/// Retry back-off step in seconds, multiplied by the attempt count.
	/// </summary>
	private const float delay = 0.5f;
	/// <summary>
	/// Highest attempt count at which a world-rank fetch is still retried.
	/// </summary>
	private const int maxFetch = 5;

	/// <summary>
	/// Attempts per level for crGetRank; cleared on success, on self-only completion and by
	/// ResetFetchCount.
	/// </summary>
	private Dictionary<int, int> fetchCount = new Dictionary<int, int>();
	/// <summary>
	/// Set by UpdateLeaderBoardScore when the local score overtakes another player's row; read and
	/// cleared through the accessors at the end.
	/// </summary>
	private FriendScore defeatedFriendScore;

	void Start()
	{
	}

	void Update()
	{	
	}

	public void Init()
	{
	}

	/// <summary>
	/// Posts the score under the board name l1_ plus the level, so level 12 is sent as l1_12; with
	/// no user id the coroutine ends before sending. The reply or error is only logged.
	/// </summary>
	public IEnumerator crSetScore(int level, int score)
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("ProjectName", ProjectName);
		dic.Add("Token", string.Empty);
		dic.Add("Name", "l1_" + level);
		dic.Add("Score", score);
		Dictionary<string, object> info = GetUserInfo();
		if (info == null)
		    yield break;
		dic.Add("UInfo", info);

        string jsonStr = Json.Serialize(dic);
	    GameDebug.Log(jsonStr);

        WWW www = new WWW(BaseRankUrl + "set_score", System.Text.Encoding.UTF8.GetBytes(jsonStr));
		// Polls once per frame until the request finishes or reports an error.
		while (!www.isDone && string.IsNullOrEmpty(www.error))
			yield return null;
		
		if (!string.IsNullOrEmpty(www.error)) 
		{
			GameDebug.Log(www.error);
		} 
		else
        {
            GameDebug.Log(www.text);
        }
	}

    /// <summary>
    /// Forgets every retry count and stops every coroutine this component started, including
    /// pending retries and in-flight requests.
    /// </summary>
    public void ResetFetchCount()
    {
        fetchCount.Clear();
        StopAllCoroutines();
    }

	/// <summary>
	/// Counts this attempt and requests the level's world board with the short user info.
	/// </summary>
	public IEnumerator crGetRank(int level)
	{
		if(fetchCount.ContainsKey(level))
		{
			fetchCount[level] ++;
		}
		else
		{
			fetchCount.Add(level, 1);
		}

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("ProjectName", ProjectName);
		dic.Add("Token", string.Empty);
		dic.Add("Name", "l1_" + level);
		Dictionary<string, object> info = GetUserInfo(true);
		if (info == null)
			yield break;
		
		dic.Add("UInfo", info);

		string jsonStr = Json.Serialize(dic);
		WWW www = new WWW(BaseRankUrl + "get_rank", System.Text.Encoding.UTF8.GetBytes(jsonStr));
		while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            yield return null;
        }
		
		if (!string.IsNullOrEmpty(www.error)) 
		{
			GameDebug.Log(www.error);
			CompleteFetchRankWithOnlySelfScore(level);
		} 
		else 
		{
			GameDebug.Log (www.text);
			JSONObject result = new JSONObject(www.text);
			int error = (int)result.GetField("error").n;
            // An error flag of 1 waits attempt times delay and then starts a fresh coroutine, so
            // the third attempt waits 1.5 seconds. Retries continue while the count is at most
            // five, which allows six requests; after that, other error values and network errors
            // fall back to the self-only list.
            if(error == 1 && fetchCount[level] <= maxFetch)
            {
				yield return new WaitForSeconds(fetchCount[level] * delay);
				StartCoroutine(crGetRank(level));
            }
            else if(error == 0)
            {
				// Success clears the retry count, caches and announces the board, and sets the
				// rank-info flag to 1, which GetUserInfo checks later.
				fetchCount.Remove( level );
                // 这个等级排名有数据就抓取到统一缓存里
                UpdateRankInformation(level, result);
                UserStatusManager.Instance.SetUpdateRankInfo(1L);
            }
			else
			{
				CompleteFetchRankWithOnlySelfScore(level);
			}
		}
	}

	// 设置QuickGame ID型对应的玩家头像和昵称
	public IEnumerator crSetUserInfo()
	{
		// Sends the full user info with Misc forced, so an empty Misc map is still sent; success
		// sets the rank-info flag to 1.
		Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("ProjectName", ProjectName);
        dic.Add("Token", string.Empty);
        Dictionary<string, object> info = GetUserInfo(false, true);
		if (info == null)
			yield break;

		dic.Add("UInfo", info);

		string jsonStr = Json.Serialize(dic);
		WWW www = new WWW(BaseRankUrl + "set_user_info", System.Text.Encoding.UTF8.GetBytes(jsonStr));
		while (!www.isDone && string.IsNullOrEmpty(www.error))
			yield return null;
		
		if (!string.IsNullOrEmpty(www.error)) 
		{
			GameDebug.Log(www.error);
		} 
		else 
		{
			UserStatusManager.Instance.SetUpdateRankInfo(1L);
			GameDebug.Log (www.text);
		}
	}

	/// <summary>
	/// Returns null without a user id. The short form holds only UDID; the full form adds Name and,
	/// when there is an icon URL, an ImageUrl under Misc. Misc is included when forced, when it is
	/// non-empty, or while the rank-info flag is still 0.
	/// </summary>
	private Dictionary<string, object> GetUserInfo(bool bShort = false, bool bForceMisc = false)
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();

		// UserId
		string strUserId = UserStatusManager.Instance.GetCurrentUserFBId();
		if(string.IsNullOrEmpty(strUserId))
		{
			return null;
		}
		dic.Add("UDID", strUserId);

		if(bShort)
		{
			return dic;
		}

		// Name
		dic.Add("Name", UserStatusManager.Instance.GetName());

		// Image		
		Dictionary<string, object> miscDic = new Dictionary<string, object>();
        string strImage = UserStatusManager.Instance.GetIconUrl();
		if(!string.IsNullOrEmpty(strImage))
		{
			miscDic.Add("ImageUrl", strImage);
		}

		// 第一次安装
		if(bForceMisc || miscDic.Count > 0 || UserStatusManager.Instance.GetUpdateRankInfo() == 0)
        {
			dic.Add("Misc", miscDic);
        }
        
        
		return dic;
	}

	/// <summary>
	/// Builds FriendScore rows from the rank array, skipping rows that lack UDID or Score, and
	/// stores Score as the text of the JSON number. A saved best above zero is merged in, then the
	/// list is cached under the level id, saved and announced.
	/// </summary>
	private void UpdateRankInformation(int levelId, JSONObject result)
	{
		// 抓取这关所有的数据
		List<FriendScore> scoreList = new List<FriendScore>();

		List<JSONObject> ranklist = result.GetField("rank").list;
		foreach (JSONObject data in ranklist ) 
		{
			if(!data.HasField("UDID")||!data.HasField("Score"))
				continue;
			FriendScore info = new FriendScore();
			info.Score = data.GetField("Score").n.ToString();
			info.UDID = data.GetField("UDID").str;
			info.Name = data.GetField("Name").str;

			JSONObject miscData = data.GetField("Misc");
			if (miscData.HasField("ImageUrl")) 
			{
				info.Image = miscData["ImageUrl"].str;
			}
			scoreList.Add(info);
		}

		// 这关本地最佳成绩
		int bestScore = UserDataManager.Instance.LevelDataSave.GetLevelScores(levelId);

		// 选出大于这关成绩的人
		if (bestScore > 0)
		{
			UpdateLeaderBoardScore(bestScore, levelId, scoreList);
		}

		// list 中的信息缓存起来
		UserSocialManager.Instance.SocialSave.SetWorldScores(levelId.ToString(), scoreList);
		UserSocialManager.Instance.SaveData();

		// 通知
		PelviRio.CitrusEventManager.instance.Raise(new FetchRankCompleteEvent(scoreList, levelId.ToString()));
	}

	// 根据已有的分数，替换玩家比较靠前的位置
	public void UpdateLeaderBoardScore(int localScore, int levelId, List<FriendScore> scoreList)
	{
		string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
		if(string.IsNullOrEmpty(fbId))
		{
			return;
		}

		int i = 0;
		bool done = false;
		int insertPlace = -1;	// 要插入的地方
		for (; i < scoreList.Count; i++)
		{
			FriendScore item = scoreList[i];
			int friendScore = 0;
			// A score that doesn't parse counts as 0.
			int.TryParse(item.Score, out friendScore);
			if (!done)
			{
				if (localScore >= friendScore && fbId != item.UDID)
				{
					// 记录，我 打败了 Y
					insertPlace = i;
					done = true;

					defeatedFriendScore = item;
				}
				else if (localScore >= friendScore)
				{
					// 更新 Y 的成绩
					item.Score = localScore.ToString();
					done = true;
				}
				else if (fbId == item.UDID)
				{
					// 我的成绩 列表里已有 且我的成绩 比他的成绩 低
					done = true;
				}
			}
			else if (fbId == item.UDID)
			{
				// 发现 原本在列表里的我，溢出了。
				scoreList.Remove(item);
				break;
			}
		}

		// 插入自己的成绩
		if (insertPlace >= 0)
		{
			FriendScore temp = new FriendScore();
			temp.Score = localScore.ToString();
			temp.UDID = fbId;
			temp.Name = UserStatusManager.Instance.GetName();
			temp.Image = UserStatusManager.Instance.GetIconUrl();
			scoreList.Insert(insertPlace, temp);
			
			// 长度超出限制，就去掉尾部
			if (scoreList.Count > UserSocial.LeaderBoardMax)
			{
				scoreList.RemoveRange(UserSocial.LeaderBoardMax, scoreList.Count - UserSocial.LeaderBoardMax);
			}
		}

        // 增加玩家自己成绩 长度足够，且我的成绩没有在列表里出现
        if (!done && scoreList.Count + 1 <= UserSocial.LeaderBoardMax)
        {
            FriendScore temp = new FriendScore();
            temp.Score = localScore.ToString();
			temp.UDID = fbId;
			temp.Name = UserStatusManager.Instance.GetName();
			temp.Image = UserStatusManager.Instance.GetIconUrl();
			scoreList.Add(temp);
        }
		
	}

	/// <summary>
	/// Returns the cached world list, merging the given score only if it beats the saved best. With
	/// no cache, it returns a new list holding just the player's row, or an empty list when there
	/// is no user id or no positive score.
	/// </summary>
	public List<FriendScore> GetCurrentScoreList(int id, int score)
	{
		List<FriendScore> scoreList = null;
		UserSocialManager.Instance.SocialSave.TrytoGetWorldScores(id.ToString(), out scoreList);
		
		int bestScore = score;
		if (scoreList != null && bestScore > UserDataManager.Instance.LevelDataSave.GetLevelScores(id))
		{
			Singleton<RankUtility>.Instance.UpdateLeaderBoardScore(bestScore, id, scoreList);
		}
		// 没有世界排名的，至少加入自己
		else if(scoreList == null)
		{
			scoreList = new List<FriendScore>();
			
			string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
			if(!string.IsNullOrEmpty(fbId) && bestScore > 0)
			{
				FriendScore info = new FriendScore();
                info.Score = bestScore.ToString();
				info.UDID = fbId;
				info.Name = UserStatusManager.Instance.GetName(); 
				info.Image = UserStatusManager.Instance.GetIconUrl();
				
				scoreList.Add(info);
			}
		}

		return scoreList;
	}

	/// <summary>
	/// Same as GetCurrentScoreList for the friend cache, except the merge happens only when
	/// bNeedUpdateLeaderBoard is true.
	/// </summary>
	public List<FriendScore> GetCurrentFriendScoreList(int id, int score, bool bNeedUpdateLeaderBoard = false)
	{
		List<FriendScore> scoreList = null;
		UserSocialManager.Instance.SocialSave.TrytoGetFriendScores(id.ToString(), out scoreList);
		
		if (bNeedUpdateLeaderBoard && scoreList != null && score > UserDataManager.Instance.LevelDataSave.GetLevelScores(id))
		{
			Singleton<RankUtility>.Instance.UpdateLeaderBoardScore(score, id, scoreList);
		}
        // 没有排名的，至少加入自己
        else if(scoreList == null)
		{
			scoreList = new List<FriendScore>();
			
			string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
			if(!string.IsNullOrEmpty(fbId) && score > 0)
			{
				FriendScore info = new FriendScore();
                info.Score = score.ToString();
				info.UDID = fbId;
				info.Name = UserStatusManager.Instance.GetName(); 
				info.Image = UserStatusManager.Instance.GetIconUrl();
				
				scoreList.Add(info);
			}
		}

		return scoreList;
	}

	/// <summary>
	/// Asks the friend endpoint for one field covering the level's block of ten, so level 23 gives
	/// group (23-1)/10 = 2 and field LvScore2. An empty friend list or a network error yields the
	/// self-only result. The UInfo UDID here comes from NetworkHost rather than from the user id
	/// checked above.
	/// </summary>
	public IEnumerator crGetFriendRank(int level)
	{
		string udid = UserStatusManager.Instance.GetCurrentUserFBId();
		if(string.IsNullOrEmpty(udid))
		{
			yield break;
		}

		string Url = "https://game-server.example:8443/get_friend_brief";
		
        // Data
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("ProjectName", ProjectName);
		dic.Add("Token", string.Empty);
		Dictionary<string, object> info = new Dictionary<string, object>();
		info.Add("UDID", NetworkHost.Instance.GetUDID());
		dic.Add("UInfo", info);
		
		// Id 一次最大50条
		List<string> Ids = new List<string>();
		// Stops at 50 friends, so the request holds at most 51 ids once the player's own id is
		// added.
		for(int i = 0; i < UserSocialManager.Instance.SocialSave.CurrentFriendList.Count && Ids.Count < 50; i++)
		{
			object obj = UserSocialManager.Instance.SocialSave.CurrentFriendList[i];
			string aId = (obj as Dictionary<string, object>)["id"] as string;
			Ids.Add(aId);
		}
		
		// 好友列表为0，就不用查了
		if(Ids.Count <= 0)
		{
			CompleteFetchRankWithOnlySelfScore(level);
			yield break;
		}
		
		// 添加自己
		Ids.Add(udid);
		dic.Add("IdArray", Ids);
		
		// 查询字段名
		List<string> fields = new List<string>();
		int levelGroup = (level - 1)/10;	// 每块十关
		fields.Add("LvScore" + levelGroup);
		dic.Add("Fields", fields);
		
		// Send
		string jsonStr = Json.Serialize(dic);
		GameDebug.Log(jsonStr);
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// This request sets a JSON content type; the other requests pass no headers.
		headers.Add("Content-Type", "application/json");
		WWW www = new WWW(Url, System.Text.Encoding.UTF8.GetBytes(jsonStr), headers );
		while (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			yield return null;
		}
		
		if (!string.IsNullOrEmpty(www.error)) 
		{
			GameDebug.Log(www.error);
			
			// 失败了, 也重置了rank
			CompleteFetchRankWithOnlySelfScore(level);
		} 
		else 
		{
			GameDebug.Log(www.text);
			UpdateFriendRankInformation(www.text, levelGroup, level, udid);
		}
	}

	// {"error":"0","data":[{"UDID":"...","LvScore0":"[2326, 323, 557, 1731, 663, 737, 1073, 1249, 2409, 183]"}]}
	private void UpdateFriendRankInformation(string json, int levelGroup, int currentLevel, string selfId)
	{
		// Parses each user's score array for the block, then builds a board for each of its ten
		// levels from users who have a score at that position, keeping only the player and ids in
		// the current friend dictionary. Each board is sorted by score from highest, cut to
		// LeaderBoardMax, cached, saved and announced, so one reply fills ten levels.
		string key = "LvScore" + levelGroup.ToString();
		JSONObject result = new JSONObject(json);
		
		JSONObject dataField = result.GetField("data");
		// A missing data array falls back to the self-only list for the requested level.
		if(dataField == null || dataField.list == null)
		{
			CompleteFetchRankWithOnlySelfScore(currentLevel);
			return;
		}
		List<JSONObject> ranklist = dataField.list;
		Dictionary<string, List<JSONObject>> infoDic = new Dictionary<string, List<JSONObject>>();
		for(int i = 0; i < ranklist.Count; i++)
		{
			JSONObject data = ranklist[i];
			if(!data.HasField(key))
				continue;
            
            string udid = data.GetField("UDID").str;
			string str = data.GetField(key).str;
            
            // The field value is a JSON array encoded as a string, so it is parsed a second time.
            JSONObject nums = new JSONObject(str);
            infoDic.Add(udid, nums.list);
		}
		
		// 解析这块的关卡数据
		for(int i = 0; i < 10; i++)
		{
			// Position i in the array maps to one level, so position 0 of group 2 is level 21.
			int levelId = levelGroup * 10 + i + 1;
            
            List<FriendScore> infoList = new List<FriendScore>();
			foreach(KeyValuePair<string, List<JSONObject>> kvp in infoDic)
			{
				// 抓到的这关数据不够
				if(i >= kvp.Value.Count)
					continue;

                FriendScore item = new FriendScore();
			    item.ScoreNumber = (int)kvp.Value[i].n;
			    item.Score = item.ScoreNumber.ToString();
			    item.UDID = kvp.Key;
				// The player's own row takes its name and picture from local status, not from the
				// friend dictionary.
				if(item.UDID == selfId)
				{
					item.Name = UserStatusManager.Instance.GetName();
					item.Image = UserStatusManager.Instance.GetIconUrl();
					infoList.Add(item);
					continue;
				}
                
                if (!UserSocialManager.Instance.SocialSave.CurrentFriendDictionary.ContainsKey(item.UDID))
                {
                    continue;
                }
				
				// Friend entries are read as holding a name and a picture.data.url path.
				Dictionary<string, object> friendInfo = UserSocialManager.Instance.SocialSave.CurrentFriendDictionary[item.UDID] as Dictionary<string, object>;

			    item.Name = friendInfo["name"] as string;
			    Dictionary<string, object> tempDic = friendInfo["picture"] as Dictionary<string, object>;
			    Dictionary<string, object> picDic = tempDic["data"] as Dictionary<string, object>;
			    item.Image = picDic["url"] as string;

			    infoList.Add(item);
			}
			
			infoList.Sort((FriendScore x, FriendScore y) => { 
				return y.ScoreNumber.CompareTo(x.ScoreNumber);
			});

			int range = Mathf.Min(UserSocial.LeaderBoardMax, infoList.Count);
            List<FriendScore> maxInfoList = infoList.GetRange(0, range);
			
			// 缓存
			UserSocialManager.Instance.SocialSave.SetFriendScores(levelId.ToString(), maxInfoList);
			UserSocialManager.Instance.SaveData();
			
			// 通知
			PelviRio.CitrusEventManager.instance.Raise(new FetchRankCompleteEvent(maxInfoList, levelId.ToString()));
		}
	}

	/// <summary>
	/// Clears the level's retry count and announces a list holding only the player's best score.
	/// When there is no user id or no positive best, the announced list is empty, so listeners
	/// still get a completion; nothing is cached.
	/// </summary>
	private void CompleteFetchRankWithOnlySelfScore(int level)
	{
		this.fetchCount.Remove( level );
		// 尝试获取到结果
		List<FriendScore> scoreList = new List<FriendScore>();
		
		// 只加自己的信息
		string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
		int bestScore = UserDataManager.Instance.LevelDataSave.GetLevelScores(level);
		if(!string.IsNullOrEmpty(fbId) && bestScore > 0)
		{
			FriendScore info = new FriendScore();
			info.UDID = fbId;
			info.Name = UserStatusManager.Instance.GetName(); 
			info.Image = UserStatusManager.Instance.GetIconUrl();
            info.Score = bestScore.ToString();
			
			scoreList.Add(info);
		}
		
		PelviRio.CitrusEventManager.instance.Raise(new FetchRankCompleteEvent(scoreList, level.ToString()));
	}

	/// <summary>
	/// Returns the row recorded by the last overtaking merge, or null before any merge or after a
	/// reset.
	/// </summary>
	public FriendScore GetDefeatedFriendScore()
	{
		return defeatedFriendScore;
	}

	public void ResetDefeatedFriendScore()
	{
		defeatedFriendScore = null;
	}

}
