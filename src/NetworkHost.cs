/*
 * Connects the game to Facebook, to a command-based game server through NetworkManager and to
 * several JSON-over-HTTP endpoints, and keeps the player's save in step with a copy held on the
 * server. Init sets up the network manager, the Facebook SDK and the per-command send switches,
 * and pushes the local save when a Facebook user is already known. A login reaches
 * HandleFBLoginResult, which starts crUploadAllUserData; if the upload reply carries a remote
 * save, AutoChooseData compares it with the local state and may apply it through OverwriteData.
 * Tracked Facebook and HTTP calls raise currentProcesses and their handlers lower it, so
 * crFacebookProcesses can wait until all of them are done. Every server command goes through Send,
 * which checks CmdNeedCallDic.
 */
using UnityEngine;
using PelviRio;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using System.Collections.Generic;
using MiniJSON;
using System.Text;
using I2.Loc;

/// <summary>
/// Singleton MonoBehaviour, so every caller of Instance shares the same fields, such as
/// currentProcesses, remoteSaving and the pending request lists.
/// </summary>
public class NetworkHost : Singleton<NetworkHost>
{
	/// <summary>
	/// Public constant value 10 that other code can read.
	/// </summary>
	public const int LevelsPerField = 10;
	
	/// <summary>
	/// Base address passed to NetworkManager.Init. The GAME_SERVER_URL environment variable wins
	/// when it is set; otherwise the built-in address is used. As a static readonly field it is
	/// read once, when the type is first used.
	/// </summary>
	static readonly string Url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://192.168.3.83:8686/";

	// Content which will be displayed below title and description
	const string ShareContentUrl = "https://developers.facebook.com/";

	/// <summary>
	/// Resource name used as the picture for level and friend shares, and as the photo argument of
	/// ShareApp.
	/// </summary>
	const string SharePhotoUrlLevel = "level_pass";

	/// <summary>
	/// Format pattern in which {0} becomes the character index, so index 3 gives char_3.
	/// </summary>
	const string SharePhotoUrlChar = "char_{0}";

	/// <summary>
	/// App link passed to the mobile app invite in InviteFriends.
	/// </summary>
	const string AppLinkUrl = "https://share.example/facebook?";

	/// <summary>
	/// Preview image passed to the mobile app invite alongside AppLinkUrl.
	/// </summary>
	const string PreviewImageUrl = "http://i.imgur.com/zkYlB.jpg";

	const string PackageName = "com.fenberio.valtefen";

	public string currentReceiptID;
	
	/// <summary>
	/// Last profile picture received by HandleFBProfilePicResult. It is kept so that the next
	/// download can be compared with it before the portrait is uploaded again.
	/// </summary>
	private Texture2D ProfilePic;

	/// <summary>
	/// Object id sent with every stamina app request, both when asking friends for stamina and when
	/// sending it to them.
	/// </summary>
	public const string staminaID = "<STAMINA_OBJECT_ID>";

	/// <summary>
	/// Object id sent with every world-unlock app request, both when asking and when granting.
	/// </summary>
	public const string unlockID = "<UNLOCK_OBJECT_ID>";

	/// <summary>
	/// Number of delete-with-stamina Graph calls still in flight. DeleteMessage raises it and
	/// HandleDeleteMessageAddStamina lowers it, whether or not the delete succeeded.
	/// </summary>
	public int pendingReceiveStaminaCount = 0;

	/// <summary>
	/// Facebook ids from the latest FacebookRequestStamina call. On a failed result they are
	/// removed from the saved RequestStaminaFacebookIds, and the list is cleared after every
	/// result.
	/// </summary>
	public List<string> pendingRequestStaminaList = new List<string>();

	/// <summary>
	/// Facebook ids from the latest FacebookRequestUnlock call. They are handled the same way as
	/// the stamina list, but against RequestUnlockFacebookIds.
	/// </summary>
	public List<string> pendingRequestUnlockList = new List<string>();

	/// <summary>
	/// Created fresh in Init each time its guarded block runs.
	/// </summary>
	public UnityIAPController iapController;

	/// <summary>
	/// Records where the current login was started. HandleFBLoginResult reads it to choose the
	/// follow-up action and then resets it to None.
	/// </summary>
	FacebookLogInPlace currentPlace = FacebookLogInPlace.None;

	/// <summary>
	/// Per-command switch. Send forwards a command only when its entry is true, and a CmdType
	/// missing from the dictionary counts as false.
	/// </summary>
	private Dictionary<CmdType, bool> CmdNeedCallDic = new Dictionary<CmdType, bool>();

	/// <summary>
	/// Count of outstanding tracked operations. Each starter increments it and the matching handler
	/// or coroutine decrements it, and crFacebookProcesses waits until it reaches zero.
	/// </summary>
	public int currentProcesses;

	/// <summary>
	/// JSON text of a remote save, taken from the upload reply when the server answers with error
	/// 6. An empty string means there is no remote save to resolve.
	/// </summary>
	string remoteSaving = string.Empty;
	
	/// <summary>
	/// Compared with the freshly computed hash of the local snapshot in UploadAllUserData; when the
	/// two are equal, the upload is skipped.
	/// </summary>
	string currentMD5 = string.Empty;
	
	/// <summary>
	/// Share request set by TryToShare and read by PostFeed; ResetShareData returns it to None.
	/// </summary>
	FacebookShareMode currentShareMode = FacebookShareMode.None;

	/// <summary>
	/// Copy of currentShareMode taken just before the feed post. ResetShareData clears the current
	/// mode before HandleShareResult runs, so the callback reads this copy instead.
	/// </summary>
	FacebookShareMode lastShareMode = FacebookShareMode.None;

	/// <summary>
	/// Character index used by character shares to build the picture name and the character link.
	/// </summary>
	int currentShareCharacter;
	
	/// <summary>
	/// Level number placed in the level= parameter of share links.
	/// </summary>
	int currentShareLevel = 0;

	/// <summary>
	/// World index carried through a login started for AskForUnlock; -1 means there is none.
	/// </summary>
	int pendingWorld = -1;

	/// <summary>
	/// Friend name added to the link for PassFriend shares.
	/// </summary>
	string currentShareFriendName = string.Empty;
	
	/// <summary>
	/// Becomes true when an upload attempt settles, whether it was skipped, finished or timed out.
	/// crUploadAllUserData polls it.
	/// </summary>
	bool bHaveFetchedData = false;

	/// <summary>
	/// Set true only at the very end of crUploadAllUserData; crFacebookProcesses waits on it before
	/// opening the requested screen.
	/// </summary>
	bool bFinishLogInProgress = false;

	/// <summary>
	/// Blocks repeated login dialogs. LoginWithFB clears it and a timer sets it back to true.
	/// </summary>
	bool bCanLogIn = true;


	void Awake()
	{
	}

	/// <summary>
	/// Runs its body only while NetworkManager reports that it is not yet initialised, so calls
	/// after a successful setup do nothing. The command table is built inside the same block,
	/// before any upload starts, so Send can consult it.
	/// </summary>
	public void Init()
	{
		if (!NetworkManager.Instance.InitOk)
		{
			bCanLogIn = true;

			// Initialises NetworkManager with the server address and a handler factory, and passes
			// this host as the third argument.
			NetworkManager.Instance.Init(Url, new HandlerFactory(new ProtocolFactoryBase()), this);

			// This callback runs after SDK setup completes. A live Facebook session with no stored
			// user id is logged out; a session for a known user refreshes the player's profile and
			// app requests.
			FacebookUtility.InitSDK(delegate() {
                FB.ActivateApp();
				GameDebug.Log("Facebook inited");

				string currentUser = UserStatusManager.Instance.GetCurrentUserFBId();

				if (FB.IsLoggedIn)
				{
					if(string.IsNullOrEmpty(currentUser))
					{
						LogoutFB();
					}
					else
					{
						FacebookProcesses();
					}

				}
			});

			// The dictionary is cleared first so that Add cannot throw on an existing key.
			CmdNeedCallDic.Clear();
			// Enables the CmdType values cast from the integers 0 through 33. Any enum value
			// outside that range stays absent, and IsNeedCallingCmd returns false for it.
			for(int i=0; i < 34; i++)
			{
				CmdNeedCallDic.Add((CmdType)i, true);
			}

			// Switches UploadData off straight away, so UploadData() sends nothing until
			// StartNeedCallCmd(CmdType.UploadData) is called.
			EndNeedCallCmd(CmdType.UploadData);

			iapController = new UnityIAPController();

			Singleton<RankUtility>.Instance.Init();

			GameDebug.Log("NetworkHost inited");
			// A Facebook id stored in an earlier session triggers a save upload right away,
			// without waiting for the SDK callback.
			string currentUser2 = UserStatusManager.Instance.GetCurrentUserFBId();
			if(string.IsNullOrEmpty(currentUser2) == false)
			{
				UploadAllUserData();
			}
		}
	}
	
	void Start()
	{

	}

	/// <summary>
	/// Starts two tracked Graph requests, each of which raises currentProcesses;
	/// HandleFBGetSelfInformation and HandleReadRequests lower it again.
	/// </summary>
	public void FacebookProcesses()
	{
		GetSelfInformation();
		FacebookReadRequests();
	}

	/// <summary>
	/// Runs after a login that was started from a particular screen. It refreshes Facebook data,
	/// waits for every tracked call and for the upload flow to finish, and then opens the view or
	/// action the login was for. If the session has gone by then, an offline message is shown
	/// instead.
	/// </summary>
	public IEnumerator crFacebookProcesses(FacebookLogInPlace place, int worldIndex)
	{
		FacebookProcesses();

		// If a tracked handler never runs, currentProcesses stays above zero and this loop keeps
		// yielding.
		while(currentProcesses > 0)
		{
			yield return null;
		}

		// Waits for the crUploadAllUserData run started by HandleFBLoginResult to set
		// bFinishLogInProgress.
		while(HaveFinishLogIn() == false)
		{
			yield return null;
		}

		if(FB.IsLoggedIn == false)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
			yield break;
		}

		if(place == FacebookLogInPlace.AskForStamina)
		{
			CitrusEventManager.instance.Raise(new ShowAskForStaminaEvent());

		}
		else if(place == FacebookLogInPlace.AskForUnlock)
		{
			// worldIndex is the value held in pendingWorld when the login was started.
			GameMenuMain.Instance.ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.AskForUnlockWorld, worldIndex);
		}
		else if(place == FacebookLogInPlace.SendStamina)
		{
			CitrusEventManager.instance.Raise(new ShowSendStaminaEvent());
		}
		else if(place == FacebookLogInPlace.Share)
		{
			TryToPostFeed();
		}
		else if(place == FacebookLogInPlace.TeamConnect)
		{
			CitrusEventManager.instance.Raise(new TeamConnectEvent());
		}
	}
	
	/// <summary>
	/// Advances NetworkManager once per frame, so its per-frame work runs only while this component
	/// is active.
	/// </summary>
	void Update()
	{
		NetworkManager.Instance.Update();
	}

	/// <summary>
	/// Callback for the default-permission login. On success it stores the user id, clears
	/// bFinishLogInProgress and starts the upload coroutine before choosing the follow-up, so
	/// crFacebookProcesses has a flag to wait on. On failure only a Share login is closed, through
	/// ShareFinishedEvent. Both paths then reset currentPlace and pendingWorld.
	/// </summary>
	private void HandleFBLoginResult(ILoginResult result)
	{
		if (FacebookUtility.ResultValid(result) && result.AccessToken != null)
		{
			GameDebug.Log("Network", string.Empty, "Login Success Response");

			UserStatusManager.Instance.SetCurrentUserFBId(result.AccessToken.UserId);

			CitrusEventManager.instance.Raise(new RefreshRankGridEvent(true));

			// Cleared before the coroutine starts, so anything waiting sees false until the whole
			// upload flow has ended.
			bFinishLogInProgress = false;
			StartCoroutine(crUploadAllUserData());

			CitrusEventManager.instance.Raise(new FacebookLogInEvent());

			// The bind time is written only while it is still 0, so the first bind is the one that
			// stays recorded.
			if(UserStatusManager.Instance.GetFacebookBindTick() == 0)
			{
				UserStatusManager.Instance.SetFacebookBindTick(UnbiasedTime.Instance.Now().Ticks);
			}

			if(currentPlace == FacebookLogInPlace.None)
			{
				FacebookProcesses();
			}
			else
			{
				// The coroutine receives the current values as arguments, so resetting the fields
				// below does not change what it opens.
				StartCoroutine(crFacebookProcesses(currentPlace, pendingWorld));
			}
		}
		else
		{
			GameDebug.Log("Network", string.Empty, "Login Fail Response:\n" + result.RawResult);

			if(currentPlace == FacebookLogInPlace.Share)
			{
				CitrusEventManager.instance.Raise(new ShareFinishedEvent(currentShareMode));
			}
		}

		currentPlace = FacebookLogInPlace.None;
		pendingWorld = -1;
	}

	/// <summary>
	/// Opens the login dialog only while bCanLogIn is true, and stores place and worldIndex for
	/// HandleFBLoginResult. The reset timer is started on every call, including calls that were
	/// skipped.
	/// </summary>
	public void LoginWithFB(FacebookLogInPlace place = FacebookLogInPlace.None, int worldIndex = -1)
	{
		if(bCanLogIn)
		{
			bCanLogIn = false;
			GameDebug.Log("FB", string.Empty, "Login");
			currentPlace = place;
			pendingWorld = worldIndex;


			FacebookUtility.LogInWithDefaultPermission(HandleFBLoginResult);
		}

		// When the timer of 10 fires, logins are allowed again even if the earlier dialog never
		// answered.
		UnityTimer.Start(this, 10, ()=>
		                         {
			bCanLogIn = true;
		});
	}

	/// <summary>
	/// Ends the SDK session and empties every cached social list, so none of the previous user's
	/// friends, requests or progress remain. UI listeners are then told to refresh.
	/// </summary>
	public void LogoutFB()
	{
		GameDebug.Log("FB", string.Empty, "LogOut");

		FacebookUtility.LogOut();

		UserSocialManager.Instance.SocialSave.CurrentFriendList.Clear();
		UserSocialManager.Instance.SocialSave.CurrentFriendDictionary.Clear();
		UserSocialManager.Instance.SocialSave.PendingFriendList.Clear();
		UserSocialManager.Instance.SocialSave.RequestsList.Clear();
		UserSocialManager.Instance.SocialSave.FriendProgress.Clear();

		CitrusEventManager.instance.Raise(new FacebookLogOutEvent());
		CitrusEventManager.instance.Raise(new UpdateMailEvent());
		CitrusEventManager.instance.Raise(new RefreshFriendIcon());
	}



	/// <summary>
	/// Lowers currentProcesses first, so the count drops even when the result is invalid. On
	/// success it stores the name, the optional email and the picture URL, then uploads the save,
	/// pushes the sunflower score and refreshes the rank grid.
	/// </summary>
	private void HandleFBGetSelfInformation(IGraphResult result)
	{
		currentProcesses--;
		if(FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Self facebook information is:\n" + result.RawResult);
			string oldName = UserStatusManager.Instance.GetName();
			// The name is read with as, so a value that is not a string becomes null and is then
			// compared and stored as null.
			string newName = (result.ResultDictionary)["name"] as string;
			if(oldName != newName)
			{
				UserStatusManager.Instance.SetName(newName);
			}
			
			// The email key is checked before it is read, because the result does not always
			// contain it.
			if((result.ResultDictionary).ContainsKey("email"))
			{
				UserStatusManager.Instance.SetFacebookEmail((result.ResultDictionary)["email"] as string);
			}
			
			// GetImageURL walks picture, then data, then url inside the result.
			string imageURL = GetImageURL(result);
			UserStatusManager.Instance.SetIconUrl(imageURL);

			// The upload runs after the name and icon URL are stored, so the snapshot it sends
			// already contains them.
			UploadAllUserData();


			StartCoroutine(crTryToSetSunFlowerScore());

			CitrusEventManager.instance.Raise(new RefreshRankGridEvent(true));
		}
	}

	/// <summary>
	/// The increment here is matched by the decrement at the top of HandleFBGetSelfInformation.
	/// </summary>
	public void GetSelfInformation()
	{
		currentProcesses++;
		FacebookUtility.GetBasicSelfInfo(HandleFBGetSelfInformation);
	}

	/// <summary>
	/// Needs both a game uid and a Facebook id; only when both exist does it send LinkToSocial.
	/// </summary>
	public void BindToFBAccount()
	{
		if (!UserStatusManager.Instance.UidExsits())
		{
			GameDebug.Log("FB", string.Empty, "Cannot bind FB account. No valid uid.");
			return;
		}

		if (SocialUtility.FaccbookIdExsits())
		{
			GameDebug.Log("FB", string.Empty, "Start bind FB account.");
			LinkToSocial();
		}
		else
		{
			GameDebug.Log("FB", string.Empty, "Cannot bind FB account. No valid FB token.");
			return;
		}
	}

	/// <summary>
	/// Shows the downloaded picture on the first Image found on this object or its children. If
	/// there was no earlier picture, or it differs from the new one, the picture is stored as JPEG
	/// bytes and ChangePortrait is re-enabled and sent.
	/// </summary>
	private void HandleFBProfilePicResult(IGraphResult result)
	{
		if (FacebookUtility.ResultValid(result) && result.Texture != null)
		{
			GameDebug.Log("Network", string.Empty, "Login Success Response:\n" + result.RawResult);

			Texture2D oldPic = ProfilePic;
			ProfilePic = result.Texture;

			if(ProfilePic != null)
			{
				Image userIcon = GetComponentInChildren<Image>();

				//UPDATE SPRITE
				userIcon.sprite = Sprite.Create(ProfilePic, 
				                   new Rect(new Vector2(0, 0), new Vector2(ProfilePic.width, ProfilePic.height)), 
				                   Vector2.one / 2);


				if(oldPic == null || !UIUtilityManager.IsSamePicture(oldPic, result.Texture))
				{
					UserStatusManager.Instance.SetIcon(new List<byte>(ProfilePic.EncodeToJPG()));

					// The ChangePortrait switch is turned on before the send, so Send does not
					// drop the command.
					StartNeedCallCmd(CmdType.ChangePortrait);
					ChangePortrait();
				}

			}
		}
	}
	
	/// <summary>
	/// Graph call for the player's picture; the texture arrives in HandleFBProfilePicResult.
	/// </summary>
	public void GetImage()
	{
		FB.API("/me/picture", HttpMethod.GET, HandleFBProfilePicResult);
	}

	public void GetFacebookInfo(string facebookID, FacebookDelegate<IGraphResult> result)
	{
		FacebookUtility.GetBasicFacebookInfo(facebookID, result);
	}
	
	/// <summary>
	/// Clears both friend caches before checking the result, so a failed call leaves them empty. On
	/// success it takes the data array as the friend list, indexes each entry by its id and then
	/// fetches the friends' progress.
	/// </summary>
	private void HandleFBFriendsListResult(IGraphResult result)
	{
		currentProcesses--;
		UserSocialManager.Instance.SocialSave.CurrentFriendList.Clear();
		UserSocialManager.Instance.SocialSave.CurrentFriendDictionary.Clear();

		if (FacebookUtility.ResultValid(result))
		{
			
			GameDebug.Log("Network", string.Empty, "Current FriendList:\n" + result.RawResult);
			UserSocialManager.Instance.SocialSave.CurrentFriendList = (result.ResultDictionary)["data"] as List<object>;
			for(int i=0; i< UserSocialManager.Instance.SocialSave.CurrentFriendList.Count; ++i)
			{
				object raw = UserSocialManager.Instance.SocialSave.CurrentFriendList[i];
				Dictionary<string, object> data = raw as Dictionary<string, object>;
				string currentID = data["id"] as string;
				// Ids must be unique within the response, because Add throws on a repeated key.
				UserSocialManager.Instance.SocialSave.CurrentFriendDictionary.Add(currentID, raw);
			}

			StartCoroutine(crFetchFriendsProgress());
		}
	}

	public void SyncFacebookFriends()
	{
		// The increment here is matched by the decrement at the top of HandleFBFriendsListResult.
		currentProcesses++;
		FacebookUtility.GetFriendsInfo(HandleFBFriendsListResult);
	}

	/// <summary>
	/// Clears the invitable list first, so it stays empty unless the result is valid.
	/// </summary>
	private void HandleInvitableFriendsResult(IGraphResult result)
	{
		currentProcesses--;
		UserSocialManager.Instance.SocialSave.PendingFriendList.Clear();
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Invitable FriendList:\n" + result.RawResult);
			UserSocialManager.Instance.SocialSave.PendingFriendList = (result.ResultDictionary)["data"] as List<object>;
		}
	}
	
	public void GetInvitableFriends()
	{
		currentProcesses++;
		FacebookUtility.GetInvitableFriendsInfo(HandleInvitableFriendsResult);
	}

	/// <summary>
	/// Posts up to 50 friend ids as JSON and turns a reply with error 0 into FriendProgress, a map
	/// from a MaxLevel to one friend's UDID. The coroutine counts as a tracked process for its
	/// whole run.
	/// </summary>
	private IEnumerator crFetchFriendsProgress()
	{
		currentProcesses++;


		// This local Url hides the static field of the same name inside this method.
		string Url = "https://game-server.example:8443/get_friend_brief";
		Dictionary<string, object> dic = new Dictionary<string, object>();
		string udid = GetUDID();
		string projectName = "Fenberio";
		// The token is sent as an empty string.
		string token = string.Empty;
		Dictionary<string, object> info = new Dictionary<string, object>();
		info.Add("UDID", udid);

		dic.Add("ProjectName", projectName);
		dic.Add("Token", token);
		dic.Add("UInfo", info);

		List<string> ids = new List<string>();
		// Stops once 50 ids are collected, so with 120 friends only the first 50 in list order are
		// sent.
		for (int i=0; i < UserSocialManager.Instance.SocialSave.CurrentFriendList.Count && ids.Count < 50; i++)
		{
			object raw = UserSocialManager.Instance.SocialSave.CurrentFriendList[i];
			string friendID = (raw as Dictionary<string, object>)["id"] as string;
			ids.Add(friendID);
		}

		dic.Add("IdArray", ids);
				
		string jsonStr = Json.Serialize(dic);
		GameDebug.Log(jsonStr);
				
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
				
		WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);		
				
		// Polls every frame until the request is done or reports an error. This loop has no
		// timeout.
		while (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			yield return null;
		}
				
		if (string.IsNullOrEmpty(www.error))
		{
			GameDebug.Log(www.text);
					
			JSONObject json = new JSONObject (www.text);
					
			// Only error 0 is acted on; any other code leaves FriendProgress as it was.
			int error = (int)json.GetField("error").n;
					
			if(error == 0)
			{
				UserSocialManager.Instance.SocialSave.FriendProgress.Clear();

				List<JSONObject> data = json.GetField("data").list;
						
				for(int index=0; index < data.Count; index ++)
				{
					JSONObject friend = data[index];
					string friendUDid = friend.GetField("UDID").str;
					int friendLevel = (int)friend.GetField("MaxLevel").n;

					// Because the map is keyed by level, the first friend at each level wins: if
					// two friends both report 35, only the one earlier in data is kept.
					if(UserSocialManager.Instance.SocialSave.FriendProgress.ContainsKey(friendLevel) == false)
					{
						UserSocialManager.Instance.SocialSave.FriendProgress.Add(friendLevel, friendUDid);
					}
				}

				CitrusEventManager.instance.Raise(new RefreshFriendIcon());
			}
		}
		else
		{
			GameDebug.Log(www.error);
		}

		// Reached on both success and error, because neither branch exits early.
		currentProcesses--;
	}

	/// <summary>
	/// Logging-only callback that checks, in order, for null, error text, cancellation, a raw
	/// result and finally an empty reply. Error is tested before Cancelled, so a result with both
	/// is logged as an error.
	/// </summary>
	private void HandleFBResult(IResult result)
	{
		if (result == null)
		{
			GameDebug.Log("Network", string.Empty, "Null Response\n");
			return;
		}
		
		// Some platforms return the empty string instead of null.
		if (!string.IsNullOrEmpty(result.Error))
		{
			GameDebug.Log("Network", string.Empty, "Error Response:\n" + result.Error);
		}
		else if (result.Cancelled)
		{
			GameDebug.Log("Network", string.Empty, "Cancelled Response:\n" + result.RawResult);
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
			GameDebug.Log("Network", string.Empty, "Success Response:\n" + result.RawResult);
			
			// Logs every top-level key of the parsed reply together with its value.
			foreach(string key in result.ResultDictionary.Keys)
			{
				GameDebug.Log("Network", string.Empty, key + ": " + result.ResultDictionary[key]);
			}
		}
		else
		{
			GameDebug.Log("Network", string.Empty, "Empty Response\n");
		}
	}

	/// <summary>
	/// Shares the app link with fixed title and description strings, using the level photo name;
	/// the outcome is only logged.
	/// </summary>
	public void ShareApp()
	{
		
		FacebookUtility.ShareApp(
			"An interesting game!",
			"Look I'm sharing a link",
			ShareContentUrl,
			SharePhotoUrlLevel,
			HandleFBResult);
	}

	/// <summary>
	/// Reports the kind of share to analytics only when the result is valid. It reads lastShareMode
	/// because currentShareMode has already been reset, and clears lastShareMode in every case.
	/// </summary>
	private void HandleShareResult(IResult result)
	{
		if(FacebookUtility.ResultValid(result))
		{
			if(lastShareMode == FacebookShareMode.PassLevel)
			{
				Singleton<BIUtility>.Instance.ShareContent("share_levels_f");
			}
			else if(lastShareMode == FacebookShareMode.PassFriend)
			{
				Singleton<BIUtility>.Instance.ShareContent("share_friends_beaten_f");
			}
			else if(lastShareMode == FacebookShareMode.GetCharacter)
			{
				Singleton<BIUtility>.Instance.ShareContent("share_outfits_f");
			}
		}

		lastShareMode = FacebookShareMode.None;
	}

	/// <summary>
	/// Builds a share link from the stored share state and posts it to the player's feed. Character
	/// shares carry the localised character name and a char_ picture; friend shares add the
	/// friend's name; everything else sends only the level and the image. The share state is reset
	/// and ShareFinishedEvent is raised right after the post is queued, without waiting for the
	/// Graph reply.
	/// </summary>
	public void PostFeed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		string link = string.Empty;
		string picture = string.Empty;

		if(currentShareMode == FacebookShareMode.GetCharacter)
		{
			GameDataCharacterAlly charData = GameSkillManager.Instance.LoadAlly(currentShareCharacter);
			string charName = ScriptLocalization.Get(charData.Name);

			// For character 4 the picture is char_4, and the link ends in &image=char_4.
			picture = string.Format(SharePhotoUrlChar, currentShareCharacter);
			link = "https://share.example/facebook?cha=" + Uri.EscapeUriString(charName) + 
				"&image=" + Uri.EscapeUriString(picture);

		}
		else if(currentShareMode == FacebookShareMode.PassFriend)
		{
			picture = SharePhotoUrlLevel;
			
			// For level 12 the link carries level=12, then the escaped friend name, then
			// image=level_pass.
			link = "https://share.example/facebook?level=" + Uri.EscapeUriString(currentShareLevel.ToString())
				+ "&name=" + Uri.EscapeUriString(currentShareFriendName) +
					"&image=" + Uri.EscapeUriString(picture);
		}
		else
		{
			picture = SharePhotoUrlLevel;
			
			link = "https://share.example/facebook?level=" + Uri.EscapeUriString(currentShareLevel.ToString()) +  
				"&image=" + Uri.EscapeUriString(picture);
		}

		GameDebug.Log("Link url is " + link);
		parameters.Add("link", link);


		// Copied before ResetShareData, so that both the callback and the event below still know
		// which kind of share this was.
		lastShareMode = currentShareMode;
		
		FB.API("/me/feed", HttpMethod.POST, HandleShareResult, parameters);

		ResetShareData();

		// Raised with lastShareMode, because currentShareMode is None by this point.
		CitrusEventManager.instance.Raise(new ShareFinishedEvent(lastShareMode));
	}

	/// <summary>
	/// Runs after the request for publish rights. Success records the permission in the social save
	/// and posts the feed; failure ends the share flow using the currentShareMode that is still
	/// set.
	/// </summary>
	private void HandleWritePermission(ILoginResult result)
	{
		if (FacebookUtility.ResultValid(result) && result.AccessToken != null)
		{
			UserSocialManager.Instance.SocialSave.bHavePublishPermission = true;
			PostFeed();

		}
		else
		{
			CitrusEventManager.instance.Raise(new ShareFinishedEvent(currentShareMode));
		}
	}

	/// <summary>
	/// Asks only for the publish_actions permission, with HandleWritePermission as the callback.
	/// </summary>
	public void GetPublishPermission()
	{
										 
		List<string> permissions = new List<string>(){"publish_actions"};

		FacebookUtility.LogInWithPublishPermission(permissions, HandleWritePermission);
	}

	/// <summary>
	/// Posts straight away when the saved flag allows publishing; otherwise it asks for the
	/// permission first and posts from HandleWritePermission.
	/// </summary>
	public void TryToPostFeed()
	{
		if(UserSocialManager.Instance.SocialSave.bHavePublishPermission)
		{
			PostFeed();
		}
		else
		{
			GetPublishPermission();
		}
	}

	/// <summary>
	/// Stores the share parameters before anything else, because the login path picks the share up
	/// again later through crFacebookProcesses and TryToPostFeed.
	/// </summary>
	public void TryToShare(FacebookShareMode mode = FacebookShareMode.None, int shareLevel = 0, int shareChar = 0, string friendName = "")
	{
		currentShareMode = mode;
		currentShareLevel = shareLevel;
		currentShareCharacter = shareChar;
		currentShareFriendName = friendName;

		if(FB.IsLoggedIn == false)
		{
			LoginWithFB(FacebookLogInPlace.Share);
		}
		else
		{
			TryToPostFeed ();
		}
	}

	/// <summary>
	/// Returns every share field to its default so that the next share starts clean.
	/// </summary>
	void ResetShareData()
	{
		currentShareMode = FacebookShareMode.None;
		currentShareLevel = 0;
		currentShareCharacter = 0;
		currentShareFriendName = string.Empty;
	}
	
	/// <summary>
	/// Mobile app invite built from the app link and the preview image; the outcome is only logged.
	/// </summary>
	public void InviteFriends()
	{
		FB.Mobile.AppInvite(
			new Uri(AppLinkUrl),
			new Uri(PreviewImageUrl),
			HandleFBResult);
	}

	/// <summary>
	/// Closes the help view before inspecting the result, so it closes even when the result is
	/// null. The remaining checks follow the same order as HandleFBResult.
	/// </summary>
	private void HandleInviteFriend(IAppRequestResult result)
	{
		CitrusEventManager.instance.Raise(new HelpViewCloseEvent());
		
		if (result == null)
		{
			GameDebug.Log("Network", string.Empty, "Null Response\n");
			return;
		}
		
		// Some platforms return the empty string instead of null.
		if (!string.IsNullOrEmpty(result.Error))
		{
			GameDebug.Log("Network", string.Empty, "Error Response:\n" + result.Error);
		}
		else if (result.Cancelled)
		{
			GameDebug.Log("Network", string.Empty, "Cancelled Response:\n" + result.RawResult);
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
			GameDebug.Log("Network", string.Empty, "Success Response:\n" + result.RawResult);
			
			foreach(string key in result.ResultDictionary.Keys)
			{
				GameDebug.Log("Network", string.Empty, key + ": " + result.ResultDictionary[key]);
			}
		}
		else
		{
			GameDebug.Log("Network", string.Empty, "Empty Response\n");
		}
	}
	/// <summary>
	/// Invites the chosen Facebook ids with a localised title and description.
	/// </summary>
	public void InviteFriends(List<string> selected)
	{
		FacebookUtility.InviteFriends(selected,ScriptLocalization.Get ("Invite_Friend_Title"),ScriptLocalization.Get ("Invite_Friend_Desc2"), HandleInviteFriend);
	}

	/// <summary>
	/// Shares a fixed stamina message; the outcome is only logged.
	/// </summary>
	public void SendGainStamina()
	{
		FacebookUtility.ShareInformation("Gained stamina!", "I send you a stamina!", HandleFBResult);
	}

	/// <summary>
	/// Shares a fixed unlock message; the outcome is only logged.
	/// </summary>
	public void SendUnlockLevel()
	{
		FacebookUtility.ShareInformation("A level unlocked!", "I agree to unlock the level! Enjoy it!", HandleFBResult);
	}

	/// <summary>
	/// Starts loading the MainMenu scene asynchronously.
	/// </summary>
	public void GotoTestScene()
	{
		SceneManager.LoadSceneAsync("MainMenu");
	}
	
	/// <summary>
	/// Puts the texture for a picture URL on imageToUpdate, using the cached copy when there is one
	/// and downloading it otherwise. Downloads are cached under the URL. SaveTexture runs on both
	/// paths, so isSelf raises UpdateSelfImageEvent either way; after a download error nothing is
	/// changed.
	/// </summary>
	public IEnumerator UpdateImage(string picture, Image imageToUpdate, bool isSelf = false, string FacebookID = "")
	{

		Dictionary<string, Texture2D> imageDic = UserSocialManager.Instance.SocialSave.imageDic;


	
		if (imageDic.ContainsKey(picture))
		{
			Texture2D local =  imageDic[picture];

			if(imageToUpdate != null)
			{
				// A pivot of (0, 0) puts the sprite's origin at its bottom-left corner.
				imageToUpdate.sprite = Sprite.Create(local, 
			                    new Rect(0, 0, local.width, local.height), new Vector2(0, 0));
				imageToUpdate.gameObject.SetActive(true);		            
			}

			SaveTexture(local, isSelf, FacebookID);

			yield break;
		}

		WWW www = new WWW(picture);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			if (imageToUpdate != null && www.texture != null)
			{
				imageToUpdate.sprite = Sprite.Create(www.texture, 
			                    new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
				imageToUpdate.gameObject.SetActive(true);
			}

			// Checked again because another call for the same URL may have filled the cache during
			// the download.
			if(imageDic.ContainsKey(picture) == false)
			{
				imageDic.Add(picture, www.texture);
			}

			SaveTexture(www.texture, isSelf, FacebookID);
		}

	}

	/// <summary>
	/// Raises UpdateSelfImageEvent when isSelf is true.
	/// </summary>
	void SaveTexture(Texture2D texture, bool isSelf, string FacebookID)
	{
		if(isSelf)
		{
			CitrusEventManager.instance.Raise(new UpdateSelfImageEvent());
		}
	}

	/// <summary>
	/// Looks up the image cache by the stored icon URL. It returns null until UpdateImage has
	/// cached that URL.
	/// </summary>
	public Texture2D GetSelfImageTexture()
	{
		Texture2D sprite = null;
		Dictionary<string, Texture2D> imageDic = UserSocialManager.Instance.SocialSave.imageDic;
		string url = UserStatusManager.Instance.GetIconUrl();

		if(imageDic.ContainsKey(url))
		{
			sprite = imageDic[url];
		}

		return sprite;
	}


	/// <summary>
	/// Reads the url under picture and then data in a Graph result. A missing key throws
	/// KeyNotFoundException.
	/// </summary>
	public string GetImageURL(IGraphResult facebookResult)
	{
		Dictionary<string, object> picDict = (facebookResult.ResultDictionary)["picture"] as Dictionary<string, object>;
		Dictionary<string, object> innerValue = picDict["data"] as Dictionary<string, object>;
		return (innerValue["url"] as string);
	}

	/// <summary>
	/// Requires a UDID, except for FetchUDID, and then applies the per-command switch in Send.
	/// </summary>
	private void SendFetchCmd(FetchCmd cmd, CmdType type)
	{
		if(!string.IsNullOrEmpty(cmd.UDID) || type == CmdType.FetchUDID)
		{
			Send(cmd, type);
		}
	}

	/// <summary>
	/// Silently drops the command when it has no UDID.
	/// </summary>
	private void SendUploadCmd(UploadCmd cmd, CmdType type)
	{
		if(!string.IsNullOrEmpty(cmd.UDID))
		{
			Send(cmd, type);
		}
	}

	/// <summary>
	/// Final gate for every server command: the command is handed to NetworkManager only while its
	/// CmdType switch is on.
	/// </summary>
	private void Send(ProtocolMessage cmd, CmdType type)
	{
		if(IsNeedCallingCmd(type))
		{
			NetworkManager.Instance.Send(cmd);
		}
	}

	/// <summary>
	/// Turns on sending for one command type, adding the entry if it does not exist yet.
	/// </summary>
	public void StartNeedCallCmd(CmdType type)
	{
		CmdNeedCallDic[type] = true;
	}

	/// <summary>
	/// Unknown types count as off, so a CmdType outside the table built in Init is never sent.
	/// </summary>
	public bool IsNeedCallingCmd(CmdType type)
	{
		if(CmdNeedCallDic.ContainsKey(type) == false)
		{
			return false;
		}

		return CmdNeedCallDic[type];
	}

	/// <summary>
	/// Turns off sending for one command type; later sends of that type are dropped.
	/// </summary>
	public void EndNeedCallCmd(CmdType type)
	{
		CmdNeedCallDic[type] = false;
	}

	/// <summary>
	/// Fills in the device id, the total stars over levels 0 to GetLevelCount(), and the cleared
	/// level as progress; the icon data is left empty.
	/// </summary>
	public void FetchUDID()
	{
		FetchUDIDCmd ud = new FetchUDIDCmd();
		ud.DID = UserStatusManager.Instance.GetDeviceID();
		ud.TotalStar = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
		ud.Progress = UserStatusManager.Instance.GetClearedLevel();
		ud.IconData = string.Empty;
		SendFetchCmd(ud, CmdType.FetchUDID);
	}

	public void FetchDID()
	{
		FetchDIDCmd dd = new FetchDIDCmd();
		SendFetchCmd(dd, CmdType.FetchDID);
	}

	public void FetchUserInfo()
	{
		FetchUserInfoCmd fi = new FetchUserInfoCmd();
		SendFetchCmd(fi, CmdType.FetchUserInfo);
	}

	public void FetchServerTime()
	{
		FetchServerTimeCmd st = new FetchServerTimeCmd();
		SendFetchCmd(st, CmdType.FetchServerTime);
	}

	/// <summary>
	/// Goes through the upload path, so it needs both a UDID and an enabled ChangePortrait switch.
	/// </summary>
	public void ChangePortrait()
	{
		ChangePortraitCmd cp = new ChangePortraitCmd();
		SendUploadCmd(cp, CmdType.ChangePortrait);
	}

	public void ChangeName(string newName)
	{
		ChangeNameCmd cn = new ChangeNameCmd();
		cn.NewName = newName;
		SendUploadCmd(cn, CmdType.ChangeName);
	}

	/// <summary>
	/// Links the game account to the current Facebook id through the upload path, which requires a
	/// UDID.
	/// </summary>
	public void LinkToSocial()
	{
		LinkToSocialCmd cn = new LinkToSocialCmd();
		cn.SocialId = SocialUtility.FacebookId();
		cn.SocialType = "facebook";
		SendUploadCmd(cn, CmdType.LinkToSocial);
	}

	/// <summary>
	/// Goes through the fetch path with the same social id and type as LinkToSocial.
	/// </summary>
	public void LinkFromSocial()
	{
		LinkFromSocialCmd ls = new LinkFromSocialCmd();
		ls.SocialId = SocialUtility.FacebookId();
		ls.SocialType = "facebook";
		SendFetchCmd(ls, CmdType.LinkFromSocial);
	}

	public void UploadData()
	{
		UploadAllUserDatasCmd uc = new UploadAllUserDatasCmd();
		SendUploadCmd(uc, CmdType.UploadData);
	}

	public void FetchData()
	{
		FetchAllUserDatasCmd fd = new FetchAllUserDatasCmd();
		SendFetchCmd(fd, CmdType.FetchData);
	}

	/// <summary>
	/// The friend is marked as Request in the social save right after the send attempt, even if
	/// SendUploadCmd dropped the command.
	/// </summary>
	public void AddFriend(string friendUDID)
	{
		AddFriendCmd add = new AddFriendCmd();
		add.FriendUDID = friendUDID;
		SendUploadCmd(add, CmdType.AddFriend);

		UserSocialManager.Instance.SocialSave.SetAddFriends(add.FriendUDID, MessageData.MState.Request);
	}

	/// <summary>
	/// Marks the request as Confirm locally, whether or not the command was sent.
	/// </summary>
	public void ConfirmAddFriend(string friendUDID)
	{
		ConfirmAddFriendCmd add = new ConfirmAddFriendCmd();
		add.FriendUDID = friendUDID;
		SendUploadCmd(add, CmdType.ConfirmAddFriend);

		UserSocialManager.Instance.SocialSave.SetRequestFriends(add.FriendUDID, MessageData.MState.Confirm);
	}

	public void AddFacebookFriend(List<string> friendFacebookID)
	{
		AddFacebookFriendCmd add = new AddFacebookFriendCmd();
		add.FriendFacebookID = friendFacebookID;
		SendUploadCmd(add, CmdType.AddFacebookFriend);
	}

	/// <summary>
	/// Removes the friend locally, whether or not the command was sent.
	/// </summary>
	public void DelFriend(string friendUDID)
	{
		DelFriendCmd del = new DelFriendCmd();
		del.FriendUDID = friendUDID;
		SendUploadCmd(del, CmdType.DelFriend);

		UserSocialManager.Instance.SocialSave.DelFriend(del.FriendUDID);
	}

	public void FetchFriends(List<string> friendUDIDs)
	{
		FetchFriendsCmd fetch = new FetchFriendsCmd();
		fetch.FriendUDIDs = friendUDIDs;
		SendFetchCmd(fetch, CmdType.FetchFriends);
	}

	public void FetchUserDetails(List<string> userUDIDs)
	{
		FetchUserDetailsCmd fetch = new FetchUserDetailsCmd();
		fetch.UserUDIDs = userUDIDs;
		SendFetchCmd(fetch, CmdType.FetchUserDetails);
	}

	public void FetchRecommendFriends()
	{
		FetchRecommendFriendsCmd fetch = new FetchRecommendFriendsCmd();
		SendFetchCmd(fetch, CmdType.FetchRecommendFriends);
	}

	public void FetchSocialInfos()
	{
		FetchSocialInfosCmd fetch = new FetchSocialInfosCmd();
		SendFetchCmd(fetch, CmdType.FetchSocialInfos);
	}

	public void DelSocialInfos()
	{
		DelSocialInfosCmd del = new DelSocialInfosCmd();
		SendUploadCmd(del, CmdType.DelSocialInfos);
	}

	public void RequestStamina(string friendUDID)
	{
		RequestStaminaCmd request = new RequestStaminaCmd();
		request.FriendUDID = friendUDID;
		SendUploadCmd(request, CmdType.RequestStamina);
	}

	public void ConfirmRequestStamina(string friendUDID)
	{
		ConfirmRequestStaminaCmd request = new ConfirmRequestStaminaCmd();
		request.FriendUDID = friendUDID;
		SendUploadCmd(request, CmdType.ConfirmRequestStamina);
	}

	public void IgnoreRequestStamina(string friendUDID)
	{
		IgnoreRequestStaminaCmd request = new IgnoreRequestStaminaCmd();
		request.FriendUDID = friendUDID;
		SendUploadCmd(request, CmdType.IgnoreRequestStamina);
	}

	public void UnlockLevel(string friendUDID, int levelId)
	{
		UnlockLevelCmd unlock = new UnlockLevelCmd();
		unlock.FriendUDID = friendUDID;
		unlock.LevelId = levelId;
		SendUploadCmd(unlock, CmdType.UnlockLevel);
	}

	public void ConfirmUnlockLevel(string friendUDID, int levelId)
	{
		ConfirmUnlockLevelCmd unlock = new ConfirmUnlockLevelCmd();
		unlock.FriendUDID = friendUDID;
		unlock.LevelId = levelId;
		SendUploadCmd(unlock, CmdType.ConfirmUnlockLevel);
	}

	/// <summary>
	/// Sends the version, the cleared level, the profile language and the last notice id, the last
	/// one converted to a string.
	/// </summary>
	public void FetchNotice()
	{
		FetchNoticeCmd fetch = new FetchNoticeCmd();
		fetch.Version = UserStatusManager.Instance.GetVersion();
		fetch.Progress = UserStatusManager.Instance.GetClearedLevel();
		fetch.Lang = UserDataManager.Instance.ProfilesSave.Lang;
		fetch.LastNoticeID = UserSocialManager.Instance.SocialSave.GetNoticeID().ToString();
		SendFetchCmd(fetch, CmdType.FetchNotice);
	}

	/// <summary>
	/// Sends both the level id and the score as strings.
	/// </summary>
	public void UpdateScore(int levelId, int score)
	{
		UpdateScoreCmd update = new UpdateScoreCmd();
		update.LevelId = levelId.ToString();
		update.Score = score.ToString();
		SendUploadCmd(update, CmdType.UpdateScore);
	}

	public void FetchFriendsScore(int levelId, List<string> friendUDIDs)
	{
		FetchFriendsScoreCmd fetch = new FetchFriendsScoreCmd();
		fetch.LevelId = levelId.ToString();
		fetch.FriendIDs = friendUDIDs;
		SendFetchCmd(fetch, CmdType.FetchFriendsScore);
	}

	public void FetchRank(int levelId)
	{
		FetchRankCmd fetch = new FetchRankCmd();
		fetch.LevelId = levelId.ToString();
		SendFetchCmd(fetch, CmdType.FetchRank);
	}

	/// <summary>
	/// Builds a Google receipt check. The package name and product id come from the JSON in
	/// extra["originalJson"], and the receipt from extra["token"]; both keys must exist or the
	/// indexer throws. keyObject carries a JSON dictionary with client_email and private_key
	/// fields.
	/// </summary>
	public void PurchaseItem(string ItemId, string receipt, Dictionary<string, string> extra)
	{
		PurchaseItemCmd purchase = new PurchaseItemCmd();
		purchase.ItemId = ItemId;
		purchase.ReceiptId = receipt;

		purchase.ProjectName = "fenberio";

		ReceiptData data = new ReceiptData();
		purchase.receiptData = data;
		purchase.Platform = "google";

		Dictionary<string, string> key = new Dictionary<string, string>();
		key.Add("client_email", "<SERVICE_ACCOUNT_EMAIL>");
		key.Add("private_key", "<SERVICE_ACCOUNT_PRIVATE_KEY>");
		purchase.receiptData.keyObject = Json.Serialize(key);

		Dictionary<string, object> parseJson = Json.Deserialize(extra["originalJson"]) as Dictionary<string, object>;
		purchase.receiptData.packageName = parseJson["packageName"] as string;
		purchase.receiptData.productId = parseJson["productId"] as string;
		purchase.receiptData.receipt = extra["token"];

		SendUploadCmd(purchase, CmdType.PurchaseItem);
	}

	/// <summary>
	/// On failure, the ids in pendingRequestStaminaList are removed from the saved
	/// RequestStaminaFacebookIds and the save is written, so those friends can be asked again. The
	/// pending list is cleared after every result.
	/// </summary>
	private void HandleRequestStaminaResult(IAppRequestResult result)
	{
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Request Stamina:\n" + result.RawResult);
		}
		else
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				GameDebug.Log(result.Error);
			}

			UserSocialManager.Instance.SocialSave.RequestStaminaFacebookIds.RemoveAll(id => pendingRequestStaminaList.Contains(id));
			UserSocialManager.Instance.SocialSave.Save();
		}

		pendingRequestStaminaList.Clear();
	}

	/// <summary>
	/// Stores the ids before sending, so the callback knows which ones to remove on failure. Sends
	/// an ASKFOR request with the stamina object id and empty extra data.
	/// </summary>
	public void FacebookRequestStamina(List<string> FacebookIds)
	{
		pendingRequestStaminaList.Clear();
		pendingRequestStaminaList.AddRange(FacebookIds);

		FB.AppRequest(
			ScriptLocalization.Get("FB_MoreLife_Desc"),
			OGActionType.ASKFOR,
			staminaID,
			FacebookIds,
			string.Empty,
			ScriptLocalization.Get("Refill_Heart_Title"),
			HandleRequestStaminaResult);
	}

	
	/// <summary>
	/// Only logs the outcome; the saved ids and counters were already updated in
	/// FacebookGrantStamina.
	/// </summary>
	private void HandleGrantStaminaResult(IAppRequestResult result)
	{
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Grant Stamina:\n" + result.RawResult);
		}
		else 
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				GameDebug.Log(result.Error);
			}
		}
	}
	/// <summary>
	/// Drops ids already in SendStaminaFacebookIds, records the rest and saves, and adds their
	/// number to the sent-life count before sending. For ids a, b and c where a was already sent, b
	/// and c are stored, the count goes up by 2, and the request goes to b and c. The caller's list
	/// is changed in place. If no ids remain, the request is skipped but the achievement event has
	/// already fired.
	/// </summary>
	public void FacebookGrantStamina(List<string> FacebookIds)
	{
		//Remove the duplicate ones
		FacebookIds.RemoveAll(id => UserSocialManager.Instance.SocialSave.SendStaminaFacebookIds.Contains(id));
		UserSocialManager.Instance.SocialSave.SendStaminaFacebookIds.AddRange(FacebookIds);
		UserSocialManager.Instance.SocialSave.Save();

		UserStatusManager.Instance.SetSendLife(UserStatusManager.Instance.GetSendLife() + FacebookIds.Count);
		CitrusEventManager.instance.Raise(new AchievementUpdateEvent());

		if(FacebookIds.Count <= 0)
		{
			return;
		}

		FB.AppRequest(
			ScriptLocalization.Get("Send_Lives_Desc"),
			OGActionType.SEND,
			staminaID,
			FacebookIds,
			string.Empty,
			ScriptLocalization.Get("Send_Lives_Title"),
			HandleGrantStaminaResult);
	}

	/// <summary>
	/// Same rollback as the stamina callback, applied to RequestUnlockFacebookIds and
	/// pendingRequestUnlockList.
	/// </summary>
	private void HandleRequestUnlockResult(IAppRequestResult result)
	{
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Request Unlock:\n" + result.RawResult);
		}
		else 
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				GameDebug.Log(result.Error);
			}
			UserSocialManager.Instance.SocialSave.RequestUnlockFacebookIds.RemoveAll(id => pendingRequestUnlockList.Contains(id));
			UserSocialManager.Instance.SocialSave.Save();
		}
		pendingRequestUnlockList.Clear();
	}

	/// <summary>
	/// The world index travels as the request's data string, so world 2 is sent as "2".
	/// </summary>
	public void FacebookRequestUnlock(List<string> FacebookIds, int worldIndex)
	{
		pendingRequestUnlockList.Clear();
		pendingRequestUnlockList.AddRange(FacebookIds);

		FB.AppRequest(
			ScriptLocalization.Get("FB_UnlockLevel_Desc"),
			OGActionType.ASKFOR,
			unlockID,
			FacebookIds,
			worldIndex.ToString(),
			ScriptLocalization.Get("UnlockLevel_Title"),
			HandleRequestUnlockResult);
	}

	
	/// <summary>
	/// A successful grant adds exactly one to the sent-unlock count, however many ids received it.
	/// </summary>
	private void HandleGrantUnlockResult(IAppRequestResult result)
	{
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Grant Unlock:\n" + result.RawResult);

			UserStatusManager.Instance.SetSendUnlock(UserStatusManager.Instance.GetSendUnlock() + 1);
			CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
		}
		else 
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				GameDebug.Log(result.Error);
			}
		}
	}
	/// <summary>
	/// Sends an unlock request whose data carries worldIndex unchanged.
	/// </summary>
	public void FacebookGrantUnlock(List<string> FacebookIds, string worldIndex)
	{
		FB.AppRequest(
			ScriptLocalization.Get("UnlockLevel_Desc"),
			OGActionType.SEND,
			unlockID,
			FacebookIds,
			worldIndex,
			ScriptLocalization.Get("UnlockLevel_Title"),
			HandleGrantUnlockResult);
	}

	/// <summary>
	/// Filters the incoming app requests and stores the rest, oldest first, in RequestsList. With a
	/// team id every request is deleted. Otherwise one request is kept per sender, and only if its
	/// data starts with data_; every other request is deleted from Facebook. UpdateRequestEvent is
	/// raised whatever the outcome.
	/// </summary>
	private void HandleReadRequests(IGraphResult result)
	{
		// Lowered first, so the count drops even when the result is invalid.
		currentProcesses--;
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Read Requests:\n" + result.RawResult);
			 List<object> datas = (result.ResultDictionary)["data"] as List<object>;

			List<string> records = new List<string>();
			// Walks backwards so that Remove does not shift entries still to be visited. For a
			// sender with requests at indices 1 and 4, index 4 is kept and index 1 is deleted.
			for(int i=datas.Count-1; i >=0; i--)
			{
				object raw = datas[i];

				Dictionary<string, object> data = raw as Dictionary<string, object>;
				string id = data["id"] as string;
				if(UserStatusManager.Instance.HaveTeamId())
				{
					// Deleting with bAddStamina false grants nothing.
					DeleteMessage(id, false);
					datas.Remove(raw);
				}
				else
				{
					Dictionary<string, object> from = data["from"] as Dictionary<string, object>;
					string fromID = from["id"] as string;
					
					if(records.Contains(fromID))
					{
						DeleteMessage(id, false);
						datas.Remove(raw);
					}
					else
					{
						// The data key is optional; when it is missing, the request counts as not
						// starting with data_ and is deleted.
						string message = data.ContainsKey("data") ? data["data"] as string : null;
						
						if(message == null || !message.StartsWith("data_"))
						{
							DeleteMessage(id, false);
							datas.Remove(raw);
						}
						else
						{
							records.Add(fromID);
						}
					}
				}
			}
			
			// Sorts oldest first by parsing created_time with DateTime.Parse; a time that cannot
			// be parsed throws.
			datas.Sort(
				(object x, object y) =>
				{
					string xTime = (x as Dictionary<string, object>)["created_time"] as string;
					string yTime = (y as Dictionary<string, object>)["created_time"] as string;

					DateTime currX = DateTime.Parse(xTime);
					DateTime currY = DateTime.Parse(yTime);
					
					return currX.CompareTo(currY);
				});
			

			UserSocialManager.Instance.SocialSave.RequestsList.Clear();
			UserSocialManager.Instance.SocialSave.RequestsList.AddRange(datas);
		}
		else 
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				GameDebug.Log(result.Error);
			}
		}

		CitrusEventManager.instance.Raise(new UpdateRequestEvent());
	}
	
	public void FacebookReadRequests()
	{
		currentProcesses++;
		// Asks only for the fields that HandleReadRequests reads.
		FB.API("/me/apprequests?fields=from,message,to,data,created_time", 
		               HttpMethod.GET, HandleReadRequests);
	}
	
	/// <summary>
	/// Sets bHavePublishPermission to true only when some entry's permission name is
	/// publish_actions, and to false otherwise. Only the name is compared. On an invalid result the
	/// flag keeps its old value.
	/// </summary>
	private void HandlePermissions(IGraphResult result)
	{
		currentProcesses--;
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Current Permission:\n" + result.RawResult);
			List<object> datas = (result.ResultDictionary)["data"] as List<object>;

			bool bHavePublish = false;

			for(int i=0; i < datas.Count; i ++)
			{
				Dictionary<string, object> dic = datas[i] as Dictionary<string, object>;
				if(dic.ContainsKey("permission"))
				{
					if((dic["permission"] as string) == "publish_actions")
					{
						bHavePublish = true;
						break;
					}
				}
			}

			UserSocialManager.Instance.SocialSave.bHavePublishPermission = bHavePublish;
		}
		else 
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				GameDebug.Log(result.Error);
			}
		}
	}

	public void GetAppPermission()
	{
		// The increment here is matched by the decrement at the top of HandlePermissions.
		currentProcesses++;
		FB.API("/me/permissions", 
		       HttpMethod.GET, HandlePermissions);
	}

	private void HandleDeleteMessage(IGraphResult result)
	{
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Delete Message:\n" + result.RawResult);

		}
	}

	/// <summary>
	/// Lowers the pending count first, so it settles even on failure. Only a successful delete
	/// grants one stamina and adds one to the received-life count.
	/// </summary>
	private void HandleDeleteMessageAddStamina(IGraphResult result)
	{
		pendingReceiveStaminaCount--;
		if (FacebookUtility.ResultValid(result))
		{
			GameDebug.Log("Network", string.Empty, "Delete Message:\n" + result.RawResult);

			UserStatusManager.Instance.SetReceiveLife(UserStatusManager.Instance.GetReceiveLife()+1);

			UserItemManager.Instance.TryToAddStamina(1);
			CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
		}
	}

	/// <summary>
	/// Deletes an app request by its id. With bAddStamina set, the delete also grants stamina
	/// through its callback.
	/// </summary>
	public void DeleteMessage(string messageId, bool bAddStamina = false)
	{
		if(bAddStamina)
		{
			pendingReceiveStaminaCount++;
			FB.API("/" + messageId, HttpMethod.DELETE, HandleDeleteMessageAddStamina);
		}
		else
		{
			FB.API("/" + messageId, HttpMethod.DELETE, HandleDeleteMessage);
		}
	}

	/// <summary>
	/// On resume, when pauseStatus is false, reports an app activation, first setting up the SDK if
	/// it is not initialised.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			// App resume.
			if (FB.IsInitialized) 
			{
			    FB.ActivateApp();
			} 
			else 
			{
			    //Handle FB.Init
			    FacebookUtility.InitSDK(delegate() {
			        FB.ActivateApp();
					GameDebug.Log("Facebook inited");
			    });
			}
		}
	}


	/// <summary>
	/// Posts the feedback text together with device and account details, and gives up silently
	/// after about 5 seconds. The title joins a fixed prefix, the UDID and the current time.
	/// </summary>
	public IEnumerator crFeedback(string content)
	{
		Singleton<BIUtility>.Instance.StartFeedback();

		string Url = "https://feedback-server.example:8443/add_feedback";
		Dictionary<string, object> dic = new Dictionary<string, object>();
		string udid = GetUDID();
		string title = "CandyCubeBlast_" + udid + "_" + UnbiasedTime.Instance.Now().ToString();
		dic.Add("title", title);
		dic.Add("udid", udid);
		dic.Add("content", content);

		Dictionary<string, string> miscDic = new Dictionary<string, string>();

		miscDic.Add("mlv", UserStatusManager.Instance.GetClearedLevel().ToString());
		miscDic.Add("version", Application.version);
		miscDic.Add("abtest", UserStatusManager.Instance.GetABTestId().ToString());

		miscDic.Add("bundleid", Singleton<GameAssetManager>.Instance.GetBundleVersionAndId());
		miscDic.Add("iapvalue", UserStatusManager.Instance.GetIAPValue().ToString());
		miscDic.Add("iapcount", UserStatusManager.Instance.GetIAPCount().ToString());

		miscDic.Add("devicemodel", SystemInfo.deviceModel);
		miscDic.Add("operatingsystem", SystemInfo.operatingSystem);
		miscDic.Add("adid", UserStatusManager.Instance.GetAdvertiserId());
		miscDic.Add("diamondcount", UserItemManager.Instance.GetCount(1).ToString());

		// Serialised on its own, so the server receives misc as a JSON string nested inside the
		// outer JSON rather than as an object.
		dic.Add("misc", Json.Serialize(miscDic));

		string jsonStr = Json.Serialize(dic);
		GameDebug.Log(jsonStr);

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");

		WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);

		// The timer adds up frame deltaTime, so the 5-second limit is counted in game time.
		float timeOut = 5.0f;
		float timer = 0.0f;

		while (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			if(timer > timeOut)
			{
				yield break;
			}

			timer += Time.deltaTime;
			yield return null;
		}
		
		if (string.IsNullOrEmpty(www.error))
		{
			GameDebug.Log("Send message successfully ");
		}
		else
		{
			GameDebug.Log(www.error);
		}

	}




	/// <summary>
	/// Returns the stored Facebook id when there is one; otherwise the device's unique identifier.
	/// </summary>
	public string GetUDID()
	{
		if(UserStatusManager.Instance.FBIdExsits())
		{
			return UserStatusManager.Instance.GetCurrentUserFBId();
		}
		else
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	/// <summary>
	/// Snapshot of the local save as nested dictionaries: a project name, an empty token, and UInfo
	/// holding the UDID, max level, data id and a Misc map of every tracked value.
	/// UploadAllUserData hashes and sends it, and OverwriteData reads the same Misc keys back, so a
	/// key added here needs a matching read there.
	/// </summary>
	public Dictionary<string, object> GetCurrentLocalSave()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("ProjectName", "FenberioLite");
		dict.Add("Token", string.Empty);
		Dictionary<string, object> info = new Dictionary<string, object>();
		info.Add("UDID", UserStatusManager.Instance.GetCurrentUserFBId());
		info.Add("MaxLevel", UserStatusManager.Instance.GetClearedLevel());
		info.Add("DataID", UserStatusManager.Instance.GetDataId());
		
		// The stars dictionary holds the whole Misc map, not only star counts; it is attached to
		// info as Misc below.
		Dictionary<string, object> stars = new Dictionary<string, object>();
		stars.Add("mlv", UserStatusManager.Instance.GetClearedLevel());
		stars.Add("stars", UserDataManager.Instance.LevelDataSave.GetLevelStarNums());
		stars.Add("items", UserItemManager.Instance.GetCurrentUserItems());
		stars.Add("unlimited", UserStatusManager.Instance.GetUnlimitedStaminaTicks());
		stars.Add("facebookReward", UserStatusManager.Instance.GetFacebookReward());
		stars.Add("totalIAP", UserStatusManager.Instance.GetIAPCount());
		stars.Add("logins", UserStatusManager.Instance.GetConsecutiveLogin());
		stars.Add("lastLogin", UserStatusManager.Instance.GetLastLoginTime());
		stars.Add("staminaticksntc", UserStatusManager.Instance.GetStaminaTicks());
		stars.Add("totallogins", UserStatusManager.Instance.GetAccumulateLogin());
		stars.Add("tutors", UserStatusManager.Instance.GetTutorials());
		stars.Add("lastBonusDays", UserStatusManager.Instance.GetLastDailyBonusDays());
		stars.Add("package3", UserStatusManager.Instance.GetClaimPackage3());
		stars.Add("package5", UserStatusManager.Instance.GetClaimPackage5());
		stars.Add("package7", UserStatusManager.Instance.GetClaimPackage7());
		stars.Add("playCount", UserStatusManager.Instance.GetPlayCount());
		stars.Add("iapMax", UserStatusManager.Instance.GetIAPMax());
		stars.Add("iapValue", UserStatusManager.Instance.GetIAPValue());

		stars.Add("lastLoginTick", UserStatusManager.Instance.GetLastLoginTick());
		stars.Add("lastIAPTick", UserStatusManager.Instance.GetLastIAPTick());
		stars.Add("installTick", UserStatusManager.Instance.GetIntallTimeTick());
		stars.Add("levelStartTick", UserStatusManager.Instance.GetLevelStartTick());

		stars.Add("facebookBind", UserStatusManager.Instance.GetFacebookBindTick());
		stars.Add("facebookEmail", UserStatusManager.Instance.GetFacebookEmail());
		stars.Add("feedbackEmail", UserStatusManager.Instance.GetFeedbackEmail());

		stars.Add("totalSession", UserStatusManager.Instance.GetSessionCount());
		stars.Add("ratingReward", UserStatusManager.Instance.GetRatingReward());

		stars.Add("firstLoginDay", UserStatusManager.Instance.GetFirstLoginDay());
		stars.Add("firstLoginYear", UserStatusManager.Instance.GetFirstLoginYear());
		stars.Add("halloweenEvent", UserStatusManager.Instance.GetHalloweenEvent());
		stars.Add("christmasProgress", UserStatusManager.Instance.GetChristmasProgress());

		stars.Add("christmasTicket", UserStatusManager.Instance.GetChristmasTicket());
		stars.Add("christmasAdTicket", UserStatusManager.Instance.GetChristmasAdTicket());
		stars.Add("christmasPurchaseTicket", UserStatusManager.Instance.GetChristmasPurchasedTicket());


		stars.Add("weeklyCardTick", UserStatusManager.Instance.GetWeeklyCardTick1());
		stars.Add("weeklyCardStatus", UserStatusManager.Instance.GetWeeklyCardStatus1());

		stars.Add("weeklyCardTick2", UserStatusManager.Instance.GetWeeklyCardTick2());
		stars.Add("weeklyCardStatus2", UserStatusManager.Instance.GetWeeklyCardStatus2());
		stars.Add("subscriptionTick", UserStatusManager.Instance.GetLastSubscriptionTick());
		stars.Add("cardRenewStatus", UserStatusManager.Instance.GetCardRenewStatus());

		stars.Add("totalCoin", UserStatusManager.Instance.GetTotalCoins());
		stars.Add("totalHammer", UserStatusManager.Instance.GetTotalHammers());
		stars.Add("totalPlusStep", UserStatusManager.Instance.GetTotalPlusSteps());
		stars.Add("totalStamina", UserStatusManager.Instance.GetTotalStamina());
		stars.Add("allDoubleCoin", UserStatusManager.Instance.GetAllDoubleCoin());
		stars.Add("totalweekly", UserStatusManager.Instance.GetTotalWeekly());
		stars.Add("nextPack", UserStatusManager.Instance.GetNextPack());
		stars.Add("totalPlayCountB", UserStatusManager.Instance.GetTotalPlayCountBefore());
		stars.Add("totalPlayCount", UserStatusManager.Instance.GetTotalPlayCount());
		stars.Add("levelMod", UserStatusManager.Instance.GetLevelModification());
		stars.Add("rewardStart", UserStatusManager.Instance.GetTotalRewardedStartTime());
		stars.Add("rewardEnd", UserStatusManager.Instance.GetTotalRewardedEndTime());

		// interStart carries the inter count and interEnd the inter time; OverwriteData reads them
		// back under the same keys.
		stars.Add("interStart", UserStatusManager.Instance.GetTotalInterCount());
		stars.Add("interEnd", UserStatusManager.Instance.GetTotalInterTime());


		stars.Add("sfTotal", UserStatusManager.Instance.GetTotalSunflower());
		stars.Add("sfProgress", UserStatusManager.Instance.GetSunflowerProgress());
		stars.Add("sfTicket", UserStatusManager.Instance.GetSunflowerTicket());
		stars.Add("sfLastTick", UserStatusManager.Instance.GetLastEventTick());

		// The chick keys end in 2, and OverwriteData reads them back with the same suffix.
		stars.Add("ckProgress2", UserStatusManager.Instance.GetChickProgress());
		stars.Add("ckStatus2", UserStatusManager.Instance.GetChickStatus());
		stars.Add("ckTick2", UserStatusManager.Instance.GetChickTick());
		stars.Add("ckTicket2", UserStatusManager.Instance.GetChickTicket());

		stars.Add("totalSpin", UserStatusManager.Instance.GetSpinCount());
		stars.Add("noadspurchase", UserStatusManager.Instance.GetNoAdsPurchase());
		stars.Add("teamId", UserStatusManager.Instance.GetTeamId());
		stars.Add("teamName", UserStatusManager.Instance.GetTeamName());
		stars.Add("teamMax", UserStatusManager.Instance.GetMaxTeamMember());
		stars.Add("teamCurrent", UserStatusManager.Instance.GetCurrentTeamMember());
		stars.Add("teamHelps", UserStatusManager.Instance.GetTeamHelps());
		stars.Add("teamInvites", UserStatusManager.Instance.GetTeamInvites());
		stars.Add("teamReceives", UserStatusManager.Instance.GetTeamReceives());

		stars.Add("teamReward", UserStatusManager.Instance.GetTeamRewards());

		stars.Add("packSaleId", UserStatusManager.Instance.GetLastPackSaleId());
		stars.Add("packSaleTick", UserStatusManager.Instance.GetLastPackSaleTick());

		stars.Add("starterPack", UserStatusManager.Instance.GetStarterPackTime());

		info.Add("Misc", stars);
		dict.Add("UInfo", info);
		return dict;
	}

	/// <summary>
	/// Applies a remote Misc object to every local manager, then saves all of them and notifies the
	/// UI. mlv, stars and items must be present. Most other keys fall back to a default through the
	/// TryGetJson helpers; for example, a missing sfTicket becomes 3 and a missing christmasTicket
	/// becomes 2.
	/// </summary>
	public void OverwriteData(JSONObject json)
	{
		int mlv = (int)json.GetField("mlv").n;
		UserStatusManager.Instance.SetClearedLevel(mlv);

		bool bLifeLoad = false;
		// Stamina ticks are restored only when they are present, and bLifeLoad tells
		// SetCurrentUserItems whether they were.
		if(json.HasField("staminaticksntc"))
		{
			bLifeLoad = true;
			UserStatusManager.Instance.SetStaminaTicks((long)json.GetField("staminaticksntc").n);
		}

		List<JSONObject> stars = json.GetField("stars").list;
		UserDataManager.Instance.LevelDataSave.SetLevelStarList(stars);
		Dictionary<string, string> items = json.GetField("items").ToDictionary();
		UserItemManager.Instance.SetCurrentUserItems(items, bLifeLoad);

		// A save without tutors resets the tutorial state instead of leaving the old one in place.
		if(json.HasField("tutors"))
		{
			List<JSONObject> tutors = json.GetField("tutors").list;
			UserStatusManager.Instance.SetAllTutors(tutors);
		}
		else
		{
			UserStatusManager.Instance.ResetAllTutors();
		}

		UserStatusManager.Instance.SetUnlimitedStaminaTicks(TryGetJsonLong(json, "unlimited"));
		UserStatusManager.Instance.SetClaimPackage3(TryGetJsonInt(json, "package3", 0));
		UserStatusManager.Instance.SetClaimPackage5(TryGetJsonInt(json, "package5", 0));
		UserStatusManager.Instance.SetClaimPackage7(TryGetJsonInt(json, "package7", 0));

		UserStatusManager.Instance.SetPlayCount(TryGetJsonInt(json, "playCount", 0));
		UserStatusManager.Instance.SetIAPMax(TryGetJsonInt(json, "iapMax", 0));
		UserStatusManager.Instance.SetLastLoginTick(TryGetJsonLong(json, "lastLoginTick"));
		UserStatusManager.Instance.SetLastIAPTick(TryGetJsonLong(json, "lastIAPTick"));
		UserStatusManager.Instance.SetIntallTimeTick(TryGetJsonLong(json, "installTick"));
		UserStatusManager.Instance.SetLevelStartTick(TryGetJsonLong(json, "levelStartTick"));

		UserStatusManager.Instance.SetFacebookBindTick(TryGetJsonLong(json, "facebookBind"));
		UserStatusManager.Instance.SetFacebookEmail(TryGetJsonString(json, "facebookEmail"));
		UserStatusManager.Instance.SetFeedbackEmail(TryGetJsonString(json, "feedbackEmail"));

		UserStatusManager.Instance.SetSessionCount(TryGetJsonInt(json, "totalSession", 0));
		UserStatusManager.Instance.SetRatingReward(TryGetJsonInt(json, "ratingReward", 0));

		UserStatusManager.Instance.SetFirstLoginDay(TryGetJsonInt(json, "firstLoginDay", 0));
		UserStatusManager.Instance.SetFirstLoginYear(TryGetJsonInt(json, "firstLoginYear", 0));
		UserStatusManager.Instance.SetHalloweenEvent(TryGetJsonInt(json, "halloweenEvent", 0));
		UserStatusManager.Instance.SetChristmasProgress(TryGetJsonInt(json, "christmasProgress", 0));

		UserStatusManager.Instance.SetChristmasTicket(TryGetJsonInt(json, "christmasTicket", 2));
		UserStatusManager.Instance.SetChristmasAdTicket(TryGetJsonInt(json, "christmasAdTicket", 0));
		UserStatusManager.Instance.SetChristmasPurchasedTicket(TryGetJsonInt(json, "christmasPurchaseTicket", 0));
		// Challenge time is always set to 0 rather than read from the save.
		UserStatusManager.Instance.SetTotalChallengeTime(0);


		UserStatusManager.Instance.SetWeeklyCardTick1(TryGetJsonLong(json, "weeklyCardTick"));
		UserStatusManager.Instance.SetWeeklyCardStatus1(TryGetJsonInt(json, "weeklyCardStatus", 0));
		UserStatusManager.Instance.SetWeeklyCardTick2(TryGetJsonLong(json, "weeklyCardTick2"));
		UserStatusManager.Instance.SetWeeklyCardStatus2(TryGetJsonInt(json, "weeklyCardStatus2", 0));
		UserStatusManager.Instance.SetLastSubscriptionTick(TryGetJsonLong(json, "subscriptionTick"));
		UserStatusManager.Instance.SetCardRenewStatus(TryGetJsonInt(json, "cardRenewStatus", 0));

		UserStatusManager.Instance.SetNextPack(TryGetJsonInt(json, "nextPack", 0));


		// A missing packSaleId becomes -1 rather than 0.
		UserStatusManager.Instance.SetLastPackSaleId(TryGetJsonInt(json, "packSaleId", -1));
		UserStatusManager.Instance.SetLastPackSaleTick(TryGetJsonLong(json, "packSaleTick"));


		UserStatusManager.Instance.SetTotalCoins(TryGetJsonInt(json, "totalCoin", 0));
		UserStatusManager.Instance.SetTotalHammers(TryGetJsonInt(json, "totalHammer", 0));
		UserStatusManager.Instance.SetTotalPlusSteps(TryGetJsonInt(json, "totalPlusStep", 0));
		UserStatusManager.Instance.SetTotalStamina(TryGetJsonInt(json, "totalStamina", 0));
		UserStatusManager.Instance.SetTotalWeekly(TryGetJsonInt(json, "totalweekly", 0));
		UserStatusManager.Instance.SetTotalPlayCountBefore(TryGetJsonInt(json, "totalPlayCountB", 0));
		UserStatusManager.Instance.SetTotalPlayCount(TryGetJsonInt(json, "totalPlayCount", 0));
		UserStatusManager.Instance.SetLevelModification(TryGetJsonInt(json, "levelMod", 0));
		UserStatusManager.Instance.SetTotalRewardedStartTime(TryGetJsonInt(json, "rewardStart", 0));
		UserStatusManager.Instance.SetTotalRewardedEndTime(TryGetJsonInt(json, "rewardEnd", 0));

		UserStatusManager.Instance.SetTotalInterCount(TryGetJsonInt(json, "interStart", 0));
		UserStatusManager.Instance.SetTotalInterTime(TryGetJsonLong(json, "interEnd"));

		UserStatusManager.Instance.SetLastEventTick(TryGetJsonLong(json, "sfLastTick"));
		UserStatusManager.Instance.SetSunflowerTicket(TryGetJsonInt(json, "sfTicket", 3));
		UserStatusManager.Instance.SetSunflowerProgress(TryGetJsonInt(json, "sfProgress", 0));
		UserStatusManager.Instance.SetTotalSunflower(TryGetJsonInt(json, "sfTotal", 0));

		UserStatusManager.Instance.SetChickTick(TryGetJsonLong(json, "ckTick2"));
		UserStatusManager.Instance.SetChickTicket(TryGetJsonInt(json, "ckTicket2", 3));
		UserStatusManager.Instance.SetChickProgress(TryGetJsonInt(json, "ckProgress2", 0));
		UserStatusManager.Instance.SetChickStatus(TryGetJsonInt(json, "ckStatus2", 0));

		UserStatusManager.Instance.SetSpinCount(TryGetJsonInt(json, "totalSpin", 0));
		UserStatusManager.Instance.SetNoAdsPurchase(TryGetJsonInt(json, "noadspurchase", 0));

		UserStatusManager.Instance.SetTeamId(TryGetJsonString(json, "teamId"));
		UserStatusManager.Instance.SetTeamName(TryGetJsonString(json, "teamName"));
		UserStatusManager.Instance.SetMaxTeamMember(TryGetJsonInt(json, "teamMax", 0));
		UserStatusManager.Instance.SetCurrentTeamMember(TryGetJsonInt(json, "teamCurrent", 0));
		UserStatusManager.Instance.SetTeamHelps(TryGetJsonInt(json, "teamHelps", 0));
		UserStatusManager.Instance.SetTeamInvites(TryGetJsonInt(json, "teamInvites", 0));
		UserStatusManager.Instance.SetTeamReceives(TryGetJsonInt(json, "teamReceives", 0));

		UserStatusManager.Instance.SetStarterPackTime(TryGetJsonInt(json, "starterPack", 0));

		// A missing teamReward passes null to SetAllTeamRewards.
		if(json.HasField("teamReward"))
		{
			UserStatusManager.Instance.SetAllTeamRewards(json.GetField("teamReward").list);
		}
		else
		{
			UserStatusManager.Instance.SetAllTeamRewards(null);
		}

		// A non-consumable no-ads purchase on this device overrides the restored noadspurchase
		// value.
		if(UserStatusManager.Instance.GetNoAdsNonConsume() > 0)
		{
			UserStatusManager.Instance.SetNoAdsPurchase(1);
		}

		// The stored tick may be negative, so its absolute value is counted from
		// DateTime.MinValue. When that date is not today (same year and day of year), the pack
		// sale is cleared: a sale ticked yesterday resets, one ticked today stays.
		long packSaleTick = UserStatusManager.Instance.GetLastPackSaleTick();
		if(packSaleTick < 0)
		{
			packSaleTick = -packSaleTick;
		}

		DateTime addedDate = DateTime.MinValue.AddTicks(packSaleTick);
		DateTime currDate = UnbiasedTime.Instance.Now();

		if(addedDate.Year != currDate.Year || addedDate.DayOfYear != currDate.DayOfYear)
		{
			UserStatusManager.Instance.SetLastPackSaleId(-1);
			UserStatusManager.Instance.SetLastPackSaleTick(0);
		}


		// A missing field resets double-coin data; a field present with a non-list value leaves
		// the current data unchanged.
		if(json.HasField("allDoubleCoin"))
		{
			List<JSONObject> doubleCoin = json.GetField("allDoubleCoin").list;
			if(doubleCoin != null)
			{
				UserStatusManager.Instance.SetAllDoubleCoin(doubleCoin);			
			}
		}
		else
		{
			UserStatusManager.Instance.ResetAllDoubleCoin();
		}



		UserStatusManager.Instance.SetFacebookReward(TryGetJsonInt(json, "facebookReward", 0));
		UserStatusManager.Instance.SetIAPCount(TryGetJsonInt(json, "totalIAP", 0));
		UserStatusManager.Instance.SetIAPValue(TryGetJsonInt(json, "iapValue", 0));

		UserStatusManager.Instance.SetConsecutiveLogin(TryGetJsonInt(json, "logins", 0));
		UserStatusManager.Instance.SetLastLoginTime(TryGetJsonLong(json, "lastLogin"));
		UserStatusManager.Instance.SetAccumulateLogin(TryGetJsonInt(json, "totallogins", 0));
		UserStatusManager.Instance.SetLastDailyBonusDays(TryGetJsonInt(json, "lastBonusDays", 0));

		// These two calls run after every value is restored and before anything is saved, so their
		// results are included in the saves below.
		UserStatusManager.Instance.FixIAPSyncBug();
		UserStatusManager.Instance.CheckLogin();

		UserStatusManager.Instance.SaveData();
		UserItemManager.Instance.SaveData();
		UserSocialManager.Instance.SaveData();
		UserDataManager.Instance.LevelDataSave.Save();

		Singleton<NotificationUtility>.Instance.ResetAllNotification();

		// Receives the same current time that was used for the pack-sale check.
		UserStatusManager.Instance.UpdateEvent(currDate);

		CitrusEventManager.instance.Raise(new UpdateTicketEvent());
		CitrusEventManager.instance.Raise(new UpdatePackSaleEvent());
	}

	/// <summary>
	/// Returns forceValue when the key is absent. A present number is cast to int, which truncates
	/// toward zero, so 3.9 becomes 3.
	/// </summary>
	private int TryGetJsonInt(JSONObject json, string str, int forceValue = 0)
	{
		if(json.HasField(str))
		{
			return (int)json.GetField(str).n;
		}

		return forceValue;
	}

	/// <summary>
	/// Returns 0 when the key is absent; a present number is cast to long.
	/// </summary>
	private long TryGetJsonLong(JSONObject json, string str)
	{
		if(json.HasField(str))
		{
			return (long)json.GetField(str).n;
		}

		return 0;
	}

	/// <summary>
	/// Returns an empty string when the key is absent.
	/// </summary>
	private string TryGetJsonString(JSONObject json, string str)
	{
		if(json.HasField(str))
		{
			return json.GetField(str).str;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Save sync at login. It blocks input while uploading, waits for the upload to settle, and
	/// half a second later resolves any remote save when the current scene is GameStarting. A
	/// facebookReward of 0 grants 100 of item 1 and sets the flag to 2, so the grant happens once.
	/// Finally it waits until no popup message is showing before marking the login flow finished.
	/// </summary>
	IEnumerator crUploadAllUserData()
	{
		// Reset before the upload starts, so the loop below waits for this upload and not an
		// earlier one.
		bHaveFetchedData = false;

		CitrusEventManager.instance.Raise(new BlockUserInput(true, true));
		UploadAllUserData();

		while(NetworkHost.Instance.HaveFetchedData() == false)
		{
			GameDebug.Log("I am waiting for the data");
			yield return null;
		}

		CitrusEventManager.instance.Raise(new BlockUserInput(false, true));

		yield return new WaitForSeconds(0.5f);

		// Remote saves are resolved only on the GameStarting scene; elsewhere remoteSaving is left
		// in place.
		if(NetworkHost.Instance.HaveRemoteData() && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameStarting)
		{
			AutoChooseData();
		}

		int diamond = 100;
		if(UserStatusManager.Instance.GetFacebookReward() == 0)
		{
			UserStatusManager.Instance.SetFacebookReward(2);
			UserItemManager.Instance.AddItem(1, diamond);
			Singleton<BIUtility>.Instance.GetFacebookRewards(diamond);

			CitrusEventManager.instance.Raise(new ShowRewardEvent(1, diamond));
			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
		}

		// Waiting for popups lets crFacebookProcesses open its view only after messages such as
		// the reward have been dismissed.
		while(UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
		{
			yield return null;
		}

		bFinishLogInProgress = true;
	}
	
	/// <summary>
	/// Without a Facebook id it does nothing except set bHaveFetchedData, so waiters can continue.
	/// Otherwise it hashes the snapshot's JSON with MD5, skips the upload when the hash matches
	/// currentMD5, and else adds the hash to UInfo and posts the JSON. bForceSave adds ForceSave
	/// set to true at the top level.
	/// </summary>
	public void UploadAllUserData(bool bForceSave = false)
	{
		if(string.IsNullOrEmpty(UserStatusManager.Instance.GetCurrentUserFBId()))
		{
			bHaveFetchedData = true;
			return;
		}
		
		Dictionary<string, object> dict = GetCurrentLocalSave();

		System.Security.Cryptography.MD5 md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
		// The JSON is hashed as ASCII bytes, so any character outside ASCII is encoded as '?'
		// before hashing.
		byte[] hashed = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(Json.Serialize(dict)));
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < hashed.Length; i++)
		{
			sb.Append(hashed[i].ToString("X2"));
		}
		// Each byte becomes two uppercase hex digits, so the hash is 32 characters long.
		string MD5 = sb.ToString();
			
		if(currentMD5 == MD5)
		{
			bHaveFetchedData = true;
			return;
		}
			
		(dict["UInfo"] as Dictionary<string, object>).Add("MD5", MD5);

		if(bForceSave)
		{
			dict.Add("ForceSave", true);
		}

		StartCoroutine(crUpdateAllUserData(Json.Serialize(dict)));
	}
	
	/// <summary>
	/// Posts the save and reads the reply. bHaveFetchedData is set after 10 seconds of accumulated
	/// frame time, or once the request completes, before the reply is examined. A reply with error
	/// 6 carries userData, which is kept in remoteSaving for AutoChooseData; error 0 is only
	/// logged, and other codes are ignored.
	/// </summary>
	IEnumerator crUpdateAllUserData(string data)
	{
		GameDebug.Log("User data is " + data);
		
		string Url = "https://game-server.example:8443/liteapi/save_user_data";
		
		WWW www = new WWW(Url, Encoding.UTF8.GetBytes(data));
		
		float timeOut = 10.0f;
		float timer = 0.0f;
		
		while (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			if(timer > timeOut)
			{
				bHaveFetchedData = true;
				yield break;
			}
			
			timer += Time.deltaTime;
			yield return null;
		}
		
		GameDebug.Log("update result: " + www.text);
		// Set before the reply is parsed, but remoteSaving is filled in this same frame, so
		// crUploadAllUserData sees it when it resumes.
		bHaveFetchedData = true;

		if (string.IsNullOrEmpty(www.error))
		{
			if(string.IsNullOrEmpty(www.text))
			{
				GameDebug.Log("Got empty result from server");
				yield break;
			}
			
			JSONObject json = new JSONObject(www.text);

			int error = (int)json["error"].n;
			
			if(error == 6)
			{
				remoteSaving = json["userData"].ToString();
				GameDebug.Log("remote data is " + remoteSaving);
			}
			else if(error == 0)
			{
				GameDebug.Log("Data overwrite successfully ");
			}
		}
		else
		{
			GameDebug.Log(www.error);
		}
	}
	
	/// <summary>
	/// Takes the remote save only when it is strictly ahead in this order: cleared level, then the
	/// diamond count (item 1), then unlimited stamina ticks, then item 401. For example, remote
	/// level 40 against local 40 with item 1 at 150 against 120 chooses remote; a tie at every step
	/// keeps local. In both cases the chosen state is uploaded with ForceSave and remoteSaving is
	/// cleared.
	/// </summary>
	public void AutoChooseData()
	{
		string remote = GetRemoteData();

		JSONObject json = new JSONObject(remote);

		// The remote save's Misc object, which is what OverwriteData receives.
		JSONObject localData = json.GetField("Misc");

		int remoteLevel = (int)localData.GetField("mlv").n;
		// items must hold numeric strings under keys 1 and 401, otherwise the lookup or int.Parse
		// throws.
		int remoteDiamond = int.Parse(localData.GetField("items").ToDictionary()["1"]);
		int remoteLife = int.Parse(localData.GetField("items").ToDictionary()["401"]);
		long remoteLifeTicks = TryGetJsonLong(localData, "unlimited");

		int localLevel = UserStatusManager.Instance.GetClearedLevel();
		int localDiamond = UserItemManager.Instance.GetCount(1);
		int localLife = UserItemManager.Instance.GetCount(401);
		long localLifeTicks = UserStatusManager.Instance.GetUnlimitedStaminaTicks();
	
		//Choose the remote one
		bool bChooseRemoteSave = false;
		if(remoteLevel > localLevel)
		{
			bChooseRemoteSave = true;
		}
		else if(remoteLevel == localLevel && remoteDiamond > localDiamond)
		{
			bChooseRemoteSave = true;
		}
		else if(remoteLevel == localLevel && remoteDiamond == localDiamond && remoteLifeTicks > localLifeTicks)
		{
			bChooseRemoteSave = true;
		}
		else if(remoteLevel == localLevel && remoteDiamond == localDiamond && remoteLifeTicks == localLifeTicks && remoteLife > localLife)
		{
			bChooseRemoteSave = true;
		}

		if(bChooseRemoteSave)
		{
			OverwriteData(localData);
			// Uploaded after the overwrite, so the server copy matches the state that was adopted.
			UploadAllUserData(true);
			ResetRemote();
			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
			CitrusEventManager.instance.Raise(new UpdateLevelEvent());
			CitrusEventManager.instance.Raise(new EventWindowCloseEvent());
		}
		else
		{
			// Forcing the local save overwrites the server copy that was not chosen.
			UploadAllUserData(true);
			ResetRemote();
		}
	}
	
	public bool HaveRemoteData()
	{
		return !string.IsNullOrEmpty(remoteSaving);
	}

	public bool HaveFetchedData()
	{
		return bHaveFetchedData;
	}
	public bool HaveFinishLogIn()
	{
		return bFinishLogInProgress;
	}

	public string GetRemoteData()
	{
		return remoteSaving;
	}

	public void ResetRemote()
	{
		remoteSaving = string.Empty;
	}

	//Rank
	const string BaseRankUrl = "https://game-server.example:8443/liteapi/";

	/// <summary>
	/// Time of the last successful rank fetch.
	/// </summary>
	[HideInInspector]
	public DateTime lastRankTimer;

	/// <summary>
	/// Rank number from the last successful fetch.
	/// </summary>
	[HideInInspector]
	public int MyRank = 0;

	/// <summary>
	/// Rebuilt from scratch by each successful rank fetch.
	/// </summary>
	[HideInInspector]
	public List<RankUser> rankUsers = new List<RankUser>();

	
	/// <summary>
	/// Posts the player's id, total stars and name to the team endpoint, stopping after about 5
	/// seconds; a player without a Facebook id is skipped. The result is only logged.
	/// </summary>
	public IEnumerator crUpdateTeamInfo()
	{
		if(UserStatusManager.Instance.FBIdExsits() == false)
		{
			yield break;
		}

		string Url = "https://game-server.example:8443/liteapi/team_update";
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("ProjectName", "FenberioLite");
		Dictionary<string, object> info = new Dictionary<string, object>();
		info["UDID"] = UserStatusManager.Instance.GetCurrentUserFBId();
		info["Star"] = UserDataManager.Instance.LevelDataSave.GetLevelStarTotal();
		info["Name"] = UserStatusManager.Instance.GetName();

		dict.Add("TInfo", info);
		
		string jsonStr = Json.Serialize(dict);
		GameDebug.Log(jsonStr);
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		
		WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);

		float timeOut = 5.0f;
		float timer = 0.0f;
		
		while (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			if(timer > timeOut)
			{
				yield break;
			}
			
			timer += Time.deltaTime;
			yield return null;
		}
		
		if (string.IsNullOrEmpty(www.error))
		{
			GameDebug.Log(www.text);
			
			JSONObject json = new JSONObject (www.text);
			
			int error = (int)json.GetField("error").n;
			
			if(error == 0)
			{
				GameDebug.Log("You have updated the data");
			}
		}
		else
		{
			GameDebug.Log(www.error);
		}
	}

	/// <summary>
	/// Posts the total sunflower score together with the name and icon URL to score_save. This loop
	/// has no timeout, and the result is only logged.
	/// </summary>
	public IEnumerator crTryToSetSunFlowerScore()
	{
		if(UserStatusManager.Instance.FBIdExsits() == false)
		{
			yield break;
		}
		int score = UserStatusManager.Instance.GetTotalSunflower();
		string fbId = UserStatusManager.Instance.GetCurrentUserFBId();

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("ProjectName", "FenberioLite");
		Dictionary<string, object> info = new Dictionary<string, object>();
		info.Add("UDID", fbId);
		info.Add("Score", score);

		Dictionary<string, object> misc = new Dictionary<string, object>();
		misc.Add("Name", UserStatusManager.Instance.GetName());
		misc.Add("Image", UserStatusManager.Instance.GetIconUrl());

		info.Add("Misc", misc);
		dic.Add("SInfo", info);

		string jsonStr = Json.Serialize(dic);
		GameDebug.Log(jsonStr);

		WWW www = new WWW(BaseRankUrl + "score_save", Encoding.UTF8.GetBytes(jsonStr));
		while(!www.isDone && string.IsNullOrEmpty(www.error))
		{
			yield return null;
		}

		if(!string.IsNullOrEmpty(www.error))
		{
			GameDebug.Log("SF Server : " + www.error);
		}
		else
		{
			GameDebug.Log ("SF Server : " + www.text);
		}
	}

	/// <summary>
	/// Allows only one rank fetch at a time; it is cleared on timeout and once the request
	/// completes.
	/// </summary>
	bool bFetchingSunFlowerScore = false;
	/// <summary>
	/// Sends the player's id and score with an empty Misc to score_rank, and rebuilds rankUsers
	/// from scoreData, each entry with its UDID and score and with the name and image defaulting to
	/// empty. MyRank, lastRankTimer and the refresh event are updated only for a non-empty reply
	/// without error.
	/// </summary>
	public IEnumerator crTryToGetSunFlowerScore()
	{
		if(bFetchingSunFlowerScore)
		{
			yield break;
		}

		bFetchingSunFlowerScore = true;

		string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
		int score = UserStatusManager.Instance.GetTotalSunflower();

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("ProjectName", "FenberioLite");
		Dictionary<string, object> info = new Dictionary<string, object>();
		info.Add("UDID", fbId);
		info.Add("Score", score);

		Dictionary<string, object> misc = new Dictionary<string, object>();
		info.Add("Misc", misc);
		dic.Add("SInfo", info);
		
		string jsonStr = Json.Serialize(dic);
		GameDebug.Log(jsonStr);
		
		WWW www = new WWW(BaseRankUrl + "score_rank", Encoding.UTF8.GetBytes(jsonStr));
		
		float timeOut = 5.0f;
		float timer = 0.0f;
		
		while(!www.isDone && string.IsNullOrEmpty(www.error))
		{
			if(timer > timeOut)
			{
				bFetchingSunFlowerScore = false;
				yield break;
			}
			
			timer += Time.deltaTime;
			
			yield return null;
		}

		// Cleared before the reply is parsed, so an exception while parsing still leaves fetching
		// possible.
		bFetchingSunFlowerScore = false;
		
		GameDebug.Log("Rank Result: " + www.text);
		if(string.IsNullOrEmpty(www.error))
		{
			if(string.IsNullOrEmpty(www.text))
			{
				GameDebug.Log("Got empty result from server");
				yield break;
			}

			JSONObject json = new JSONObject(www.text);
			
			JSONObject rankData = json["rankData"];
			
			MyRank = (int)rankData["rank"].n;

			GameDebug.Log("My rank is " + MyRank);
			
			List<JSONObject> rankList = rankData["scoreData"].list;
			
			// Old entries are dropped only once a parsable reply has arrived, so a failed fetch
			// keeps the previous list.
			rankUsers.Clear();
			
			for(int i=0; i < rankList.Count; i ++)
			{
				JSONObject userData = rankList[i];
				
				RankUser user = new RankUser();
				user.facebookId = userData["UDID"].str;
				user.sunflowerScore = (int)userData["Score"].n;
				
				JSONObject userMisc = userData["Misc"];
				if(userMisc.HasField("Name"))
				{
					user.facebookName = userMisc["Name"].str;
				}
				else
				{
					user.facebookName = string.Empty;
				}
				
				if(userMisc.HasField("Image"))
				{
					user.facebookIcon = userMisc["Image"].str;
				}
				else
				{
					user.facebookIcon = string.Empty;
				}

				rankUsers.Add(user);
			}
			
			lastRankTimer = UnbiasedTime.Instance.Now();
			CitrusEventManager.instance.Raise(new RefreshRankGridEvent(false));
		}
		else
		{
			GameDebug.Log(www.error);
		}
	}
}
