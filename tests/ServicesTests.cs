/*
 * Exercises the game's online and platform services: sign-in and cloud-save merging, friends'
 * progress and scores, requests, sharing, teams, feedback, store purchases, rewarded and
 * interstitial ads, reminders and analytics. Post writes to the server at GameRun.ServerUrl as
 * another player or device would, and SignedIn wraps a test in a Facebook sign-in that it undoes
 * on dispose. Heard counts raised events, Logs watches the error stream for a text, and Purchase
 * picks out the record a purchase adds. Each test reads the state it changes before changing it
 * and puts it back in finally, because the singletons and the save carry over to later tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using com.adjust.sdk;
using Facebook.Unity;
using PelviRio;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
	// The signed-in user and the friends of Assets/Resources/Facebook/LocalUser.json.
	const string Me = "100001";
	const string Ben = "100002";
	const string Cleo = "100003";
	const string NoFriend = "999999";
	/// <summary>
	/// Ids of requests waiting for the signed-in user: a team invite and a life gift.
	/// </summary>
	const string TeamInvite = "500001_100001";
	const string LifeGift = "500003_100001";

	/// <summary>
	/// A single client is shared by every Post call.
	/// </summary>
	static readonly HttpClient http = new HttpClient();

	static UserSocial Social
	{
		get { return UserSocialManager.Instance.SocialSave; }
	}

	/// <summary>Another player's (or device's) call to the web routes, straight to the stand-in server.</summary>
	static JsonElement Post(string path, object body)
	{
		// A JsonNode is written out as it stands. Anything else, such as an anonymous object, goes
		// through JsonSerializer.
		string json = body is JsonNode ? ((JsonNode)body).ToJsonString() : JsonSerializer.Serialize(body);
		// Blocks on Result for the reply, then parses the body and returns its root. A reply that
		// is not JSON makes Parse throw.
		HttpResponseMessage reply = http.PostAsync(GameRun.ServerUrl + path, new StringContent(json, Encoding.UTF8, "application/json")).Result;
		return JsonDocument.Parse(reply.Content.ReadAsStringAsync().Result).RootElement;
	}

	/// <summary>The player's save as another device of the same Facebook user sends it.</summary>
	static JsonNode OtherDeviceSave(bool force)
	{
		// Round-trips the current local save through MiniJSON into a JsonNode, then marks it as
		// the signed-in user's save from another device. ForceSave is set only when force is true.
		JsonNode save = JsonNode.Parse(MiniJSON.Json.Serialize(NetworkHost.Instance.GetCurrentLocalSave()));
		save["UInfo"]["UDID"] = Me;
		save["UInfo"]["DataID"] = "other-phone";
		if (force)
			save["ForceSave"] = true;
		return save;
	}

	/// <summary>Taps OK on the message the game shows, as the player does.</summary>
	static void CloseMessages()
	{
		UICommonPopup popup = UnityEngine.Object.FindObjectOfType<UICommonPopup>();
		// Presses OK only when the scene reports a message, so a popup with no message is left
		// alone.
		if (popup != null && UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
			popup.OnOk();
	}

	/// <summary>Signs in through the game's Facebook button and waits until the sign-in has run its course.</summary>
	static void LogIn()
	{
		GameRun.Run(10.5f);
		NetworkHost.Instance.LoginWithFB();
		Assert.True(GameRun.WaitFor(() =>
		{
			CloseMessages();
			return FB.IsLoggedIn && UserStatusManager.Instance.GetCurrentUserFBId() == Me && NetworkHost.Instance.HaveFinishLogIn();
		}, 15f), "the sign-in did not finish");
	}

	/// <summary>Puts the item's count back to what it was.</summary>
	static void PutBack(int item, int count)
	{
		// Adds the saved count minus the current one. For example, a current count of 7 and a
		// saved count of 5 adds -2.
		UserItemManager.Instance.AddItem(item, count - UserItemManager.Instance.GetCount(item));
	}

	/// <summary>Runs the steps one after the other on the host.</summary>
	static IEnumerator InTurn(MonoBehaviour host, params IEnumerator[] steps)
	{
		// Starts each step as its own coroutine on the host and waits for it to end before
		// starting the next, so a score is set before the ranking is fetched.
		foreach (IEnumerator step in steps)
			yield return host.StartCoroutine(step);
	}

	/// <summary>Whether the game logs the text while the action's work goes on.</summary>
	static bool Logs(string text, Action action)
	{
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Synchronized locks every write to the capturing writer, whichever thread the game logs
		// from during the wait.
		Console.SetError(TextWriter.Synchronized(log));
		try
		{
			action();
			// The action starts the work, and the text is then polled for up to five seconds.
			return GameRun.WaitFor(() => log.ToString().Contains(text), 5f);
		}
		finally
		{
			Console.SetError(error);
		}
	}

	/// <summary>Types the text into the input view that the action opens and confirms it.</summary>
	static void Type(Action open, string text)
	{
		open();
		UIInputView input = UnityEngine.Object.FindObjectOfType<UIInputView>();
		// Sets the field's text and invokes the confirm button's click handlers directly.
		input.inputField.text = text;
		input.confirmButton.onClick.Invoke();
	}

	/// <summary>Counts the events of one kind raised while it is alive.</summary>
	sealed class Heard<T> : IDisposable where T : CitrusGameEvent
	{
		readonly CitrusEventManager.EventDelegate<T> handler;

		public Heard()
		{
			// The delegate is kept in a field, so Dispose removes the same instance that was
			// added.
			handler = e => Count++;
			CitrusEventManager.instance.AddListener(handler);
		}

		public int Count { get; private set; }

		public void Dispose()
		{
			CitrusEventManager.instance.RemoveListener(handler);
		}
	}

	/// <summary>Signed in (without the first sign-in's reward) for its lifetime; then signed out, with the save's name, Facebook id and reward put back.</summary>
	internal sealed class SignedIn : IDisposable
	{
		readonly string name;
		readonly string facebookId;
		readonly long reward;

		public SignedIn()
		{
			GameRun.Start();
			name = UserStatusManager.Instance.GetName();
			facebookId = UserStatusManager.Instance.GetCurrentUserFBId();
			reward = UserStatusManager.Instance.GetFacebookReward();
			// Marks the reward as 2 before signing in. The merging test sets 0 instead and expects
			// the first-sign-in diamonds, so 2 keeps that reward from being paid here.
			UserStatusManager.Instance.SetFacebookReward(2);
			LogIn();
		}

		public void Dispose()
		{
			// Signs out before the name, id and reward are written back.
			NetworkHost.Instance.LogoutFB();
			UserStatusManager.Instance.SetName(name);
			UserStatusManager.Instance.SetCurrentUserFBId(facebookId);
			UserStatusManager.Instance.SetFacebookReward(reward);
		}
	}

	[Fact]
	public void SigningInMergesTheBetterCloudSaveAndGivesTheFirstRewardAndSigningOutForgetsTheFriends()
	{
		GameRun.Start();
		string name = UserStatusManager.Instance.GetName();
		string facebookId = UserStatusManager.Instance.GetCurrentUserFBId();
		long reward = UserStatusManager.Instance.GetFacebookReward();
		int level = UserStatusManager.Instance.GetClearedLevel();
		int diamonds = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
		// A reward value of 0 lets the first sign-in pay its reward.
		UserStatusManager.Instance.SetFacebookReward(0);
		// Uploads a forced save from another device with a cleared level two higher, so the
		// sign-in finds a better cloud save to merge.
		JsonNode other = OtherDeviceSave(true);
		other["UInfo"]["Misc"]["mlv"] = level + 2;
		Post("liteapi/save_user_data", other);
		try
		{
			LogIn();
			// After the merge, the name and email come from the local Facebook profile, the
			// cleared level is the cloud's higher one, and the first sign-in adds 100 diamonds.
			Assert.Equal("Ada Lane", UserStatusManager.Instance.GetName());
			Assert.Equal("ada.lane@mail.example", UserStatusManager.Instance.GetFacebookEmail());
			Assert.Equal(level + 2, UserStatusManager.Instance.GetClearedLevel());
			Assert.Equal(diamonds + 100, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
			NetworkHost.Instance.SyncFacebookFriends();
			// The local user file lists three friends.
			Assert.True(GameRun.WaitFor(() => Social.CurrentFriendDictionary.Count == 3));

			NetworkHost.Instance.LogoutFB();
			Assert.False(FB.IsLoggedIn);
			// Signing out clears the friend list and the requests.
			Assert.Empty(Social.CurrentFriendList);
			Assert.Empty(Social.RequestsList);
		}
		finally
		{
			NetworkHost.Instance.LogoutFB();
			UserStatusManager.Instance.SetClearedLevel(level);
			PutBack(UserItemManager.diamondId, diamonds);
			UserStatusManager.Instance.SetName(name);
			UserStatusManager.Instance.SetCurrentUserFBId(facebookId);
			UserStatusManager.Instance.SetFacebookReward(reward);
		}
	}

	[Fact]
	public void AnUploadMeetingAnotherDevicesSaveKeepsTheBetterOneInTheCloud()
	{
		using (new SignedIn())
		{
			int diamonds = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
			JsonNode other = OtherDeviceSave(true);
			// The other device's save holds one diamond fewer, so the local save is the better
			// one.
			other["UInfo"]["Misc"]["items"]["1"] = diamonds - 1;
			Post("liteapi/save_user_data", other);

			// The upload meets the other save, so the host holds remote data until AutoChooseData
			// picks between them.
			NetworkHost.Instance.UploadAllUserData();
			Assert.True(GameRun.WaitFor(() => NetworkHost.Instance.HaveRemoteData()));
			NetworkHost.Instance.AutoChooseData();

			Assert.False(NetworkHost.Instance.HaveRemoteData());
			Assert.Equal(diamonds, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
			// The kept save replaced the other device's: that device's next upload is answered with it.
			Assert.True(GameRun.WaitFor(() =>
			{
				JsonElement reply = Post("liteapi/save_user_data", OtherDeviceSave(false));
				// Error 6 comes with the save the server keeps. Its diamond count must equal the
				// local one.
				return reply.GetProperty("error").GetInt32() == 6 && reply.GetProperty("userData").GetProperty("Misc").GetProperty("items").GetProperty("1").GetInt32() == diamonds;
			}));
		}
	}

	[Fact]
	public void FriendsProgressOnTheMapComesFromTheirCloudSaves()
	{
		GameRun.Start();
		// Two friends' cloud saves, at levels 12 and 7, are written before sign-in so the friend
		// sync can find them.
		Post("liteapi/save_user_data", new { UInfo = new { UDID = Ben, MaxLevel = 12, DataID = "ben-phone", Misc = new { mlv = 12 } } });
		Post("liteapi/save_user_data", new { UInfo = new { UDID = Cleo, MaxLevel = 7, DataID = "cleo-phone", Misc = new { mlv = 7 } } });
		using (new SignedIn())
		{
			NetworkHost.Instance.SyncFacebookFriends();

			Assert.True(GameRun.WaitFor(() => Social.FriendProgress.Count == 2));
			// FriendProgress maps each level to the friend who stands at it.
			Assert.Equal(Ben, Social.FriendProgress[12]);
			Assert.Equal(Cleo, Social.FriendProgress[7]);
		}
	}

	[Fact]
	public void TheFriendRankingOfALevelListsFriendsAndThePlayerByScore()
	{
		GameRun.Start();
		// Level 13 holds 900 and 400 for the two friends, and level 15 holds 300 for the second
		// friend only.
		Post("set_score", new { Name = "l1_13", Score = 900, UInfo = new { UDID = Ben, Name = "Ben Ortiz" } });
		Post("set_score", new { Name = "l1_13", Score = 400, UInfo = new { UDID = Cleo, Name = "Cleo Hart" } });
		Post("set_score", new { Name = "l1_15", Score = 300, UInfo = new { UDID = Cleo, Name = "Cleo Hart" } });
		using (new SignedIn())
		{
			NetworkHost.Instance.SyncFacebookFriends();
			Assert.True(GameRun.WaitFor(() => Social.CurrentFriendDictionary.Count == 3));
			RankUtility rank = Singleton<RankUtility>.Instance;

			// The player's 650 is set before the ranking is fetched, so it falls between 900 and
			// 400.
			rank.StartCoroutine(InTurn(rank, rank.crSetScore(13, 650), rank.crGetFriendRank(13)));

			List<FriendScore> scores = null;
			Assert.True(GameRun.WaitFor(() => Social.TrytoGetFriendScores("13", out scores)));
			// The ranking is ordered by score from high to low: 900, 650, 400.
			Assert.Equal(new[] { Ben, Me, Cleo }, scores.Select(s => s.UDID));
			Assert.Equal(new[] { "Ben Ortiz", "Ada Lane", "Cleo Hart" }, scores.Select(s => s.Name));
			Assert.Equal("650", scores[1].Score);
			// Level 15's scores are at hand without another wait, and they hold only the friend
			// who scored there.
			Assert.True(Social.TrytoGetFriendScores("15", out scores));
			Assert.Equal(new[] { Cleo }, scores.Select(s => s.UDID));
		}
	}

	[Fact]
	public void SunflowerScoresMakeALeaderboardWithThePlayersPlace()
	{
		GameRun.Start();
		// One friend holds a score of 5000.
		Post("liteapi/score_save", new { SInfo = new { UDID = Cleo, Score = 5000, Misc = new { Name = "Cleo Hart", Image = "https://graph.example/100003/picture" } } });
		using (new SignedIn())
		{
			int total = UserStatusManager.Instance.GetTotalSunflower();
			NetworkHost host = NetworkHost.Instance;
			try
			{
				UserStatusManager.Instance.SetTotalSunflower(120);

				// Starts the fetch again on each poll until the board shows two users with the
				// player's 120 in second place. The player is second because 5000 is above 120.
				Assert.True(GameRun.WaitFor(() =>
				{
					host.StartCoroutine(host.crTryToGetSunFlowerScore());
					return host.rankUsers.Count == 2 && host.rankUsers[1].sunflowerScore == 120;
				}));
				Assert.Equal(new[] { Cleo, Me }, host.rankUsers.Select(u => u.facebookId));
				Assert.Equal("Cleo Hart", host.rankUsers[0].facebookName);
				Assert.Equal(2, host.MyRank);
			}
			finally
			{
				UserStatusManager.Instance.SetTotalSunflower(total);
			}
		}
	}

	[Fact]
	public void RequestsGoOnlyToFriendsAndRequestsReceivedAreReadAndAccepted()
	{
		using (new SignedIn())
		{
			List<string> asked = new List<string>(Social.RequestStaminaFacebookIds);
			int unlocks = UserStatusManager.Instance.GetSendUnlock();
			int received = UserStatusManager.Instance.GetReceiveLife();
			int lives = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
			try
			{
				// The friends view records whom it asked after asking; a request that fails is taken back.
				NetworkHost.Instance.FacebookRequestStamina(new List<string> { Ben });
				Social.RequestStaminaFacebookIds.Add(Ben);
				// A fifth of a second lets the request's reply arrive before the next call.
				GameRun.Run(0.2f);
				NetworkHost.Instance.FacebookRequestStamina(new List<string> { NoFriend });
				Social.RequestStaminaFacebookIds.Add(NoFriend);
				GameRun.Run(0.2f);
				Assert.Contains(Ben, Social.RequestStaminaFacebookIds);
				Assert.DoesNotContain(NoFriend, Social.RequestStaminaFacebookIds);

				// Only the grant to a friend counts, so the sent-unlock count rises by exactly
				// one.
				NetworkHost.Instance.FacebookGrantUnlock(new List<string> { Cleo }, "3");
				NetworkHost.Instance.FacebookGrantUnlock(new List<string> { NoFriend }, "3");
				GameRun.Run(0.2f);
				Assert.Equal(unlocks + 1, UserStatusManager.Instance.GetSendUnlock());

				// One request per sender with a "data_" payload is kept; the rest are deleted.
				NetworkHost.Instance.FacebookReadRequests();
				GameRun.Run(0.2f);
				// The ids come back in the order TeamInvite, then LifeGift.
				Assert.Equal(new[] { TeamInvite, LifeGift }, Social.RequestsList.Select(r => ((Dictionary<string, object>)r)["id"]));

				// Deleting the life gift twice with accept set adds only one received life, and
				// the gift then drops out of the requests.
				NetworkHost.Instance.DeleteMessage(LifeGift, true);
				NetworkHost.Instance.DeleteMessage(LifeGift, true);
				GameRun.Run(0.2f);
				Assert.Equal(received + 1, UserStatusManager.Instance.GetReceiveLife());
				NetworkHost.Instance.FacebookReadRequests();
				GameRun.Run(0.2f);
				Assert.Equal(new[] { TeamInvite }, Social.RequestsList.Select(r => ((Dictionary<string, object>)r)["id"]));
			}
			finally
			{
				// Restores the asked ids, the unlock and life counters, and stamina.
				Social.RequestStaminaFacebookIds.Clear();
				Social.RequestStaminaFacebookIds.AddRange(asked);
				UserStatusManager.Instance.SetSendUnlock(unlocks);
				UserStatusManager.Instance.SetReceiveLife(received);
				PutBack(UserItemManager.staminaId, lives);
			}
		}
	}

	[Fact]
	public void APassedLevelIsSharedOnTheFeedAndFriendsAreInvited()
	{
		using (new SignedIn())
		{
			bool publish = Social.bHavePublishPermission;
			Social.bHavePublishPermission = false;
			int shares = FB.LoggedAppEvents.Count(e => e == "share");
			try
			{
				// The first share asks for the permission to publish, then posts the level.
				NetworkHost.Instance.TryToShare(FacebookShareMode.PassLevel, 5);

				// One more share app event within three seconds shows that the level was posted.
				Assert.True(GameRun.RunUntil(() => FB.LoggedAppEvents.Count(e => e == "share") == shares + 1, 3f));
				Assert.True(Social.bHavePublishPermission);
				// An invite to an app-user id logs a success response, and an invite to a
				// non-friend logs an error response.
				Assert.True(Logs("Success Response", () => NetworkHost.Instance.InviteFriends(new List<string> { "200001" })));
				Assert.True(Logs("Error Response", () => NetworkHost.Instance.InviteFriends(new List<string> { NoFriend })));
			}
			finally
			{
				Social.bHavePublishPermission = publish;
			}
		}
	}

	[Fact]
	public void ATeamJoinedFromAnInviteChatsRenamesAsksAndSendsLivesAndGetsTheStars()
	{
		using (new SignedIn())
		{
			UserStatusManager status = UserStatusManager.Instance;
			int members = status.GetCurrentTeamMember();
			int maxMembers = status.GetMaxTeamMember();
			int invites = status.GetTeamInvites();
			int helps = status.GetTeamHelps();
			long askTick = status.GetAskLifeTick();
			UITeamView view = null;
			try
			{
				GameInitLoading.Instance.ShowTeamView();
				view = UnityEngine.Object.FindObjectOfType<UITeamView>();
				// The predicate is never true, so this only lets 1.5 seconds of frames pass while
				// the view loads.
				GameRun.WaitFor(() => false, 1.5f);

				// Ben's invite was sent without a team: accepting it makes one that Ben leads.
				view.AcceptRequest();
				Assert.True(GameRun.WaitFor(() => status.HaveTeamId()));
				Assert.Equal("Ben Ortiz's Team", status.GetTeamName());
				// Member ids are sorted so that the comparison does not depend on the order the
				// server returns them in.
				Assert.Equal(new[] { Me, Ben }, Social.TeamMembers.Select(m => m.playerId).OrderBy(id => id));

				// Type opens the chat input through the view, fills in the text and confirms it.
				Type(view.Chat, "Hello team");
				Assert.True(GameRun.WaitFor(() => Social.ChatInfos.Exists(c => c.isChat && c.ChatText == "Hello team")));
				Type(view.EditTeamName, "Lane Gang");
				Assert.True(GameRun.WaitFor(() => status.GetTeamName() == "Lane Gang"));

				// Ben asks for lives; the player sends one from Ben's row of the chat.
				Post("liteapi/team_request", new { TInfo = new { UDID = Ben } });
				CitrusEventManager.instance.Raise(new TeamConnectEvent());
				view.UpdatePanel((int)UITeamView.ViewPanel.Chat);
				UIChatCell row = null;
				// Waits for a chat row from another member with its help button shown. The row is
				// assigned inside the predicate.
				Assert.True(GameRun.WaitFor(() => (row = view.chatGrid.GetComponentsInChildren<UIChatCell>().FirstOrDefault(c => c.otherGroup.activeSelf && c.helpButton.activeSelf)) != null));
				row.SendLife();
				Assert.True(GameRun.WaitFor(() => status.GetTeamHelps() == helps + 1));
				JsonElement ben = Post("liteapi/team_fetchall", new { TInfo = new { UDID = Ben } }).GetProperty("teamMembers").EnumerateArray().First(m => m.GetProperty("UDID").GetString() == Ben);
				// The friend's Req field is a JSON string, and its receive list must now hold the
				// player's id.
				Assert.Contains(JsonDocument.Parse(ben.GetProperty("Req").GetString()).RootElement.GetProperty("receive").EnumerateArray(), l => l.GetProperty("UDID").GetString() == Me);

				view.AskLife();
				// Asking for lives stamps a new ask tick.
				Assert.True(GameRun.WaitFor(() => status.GetAskLifeTick() != askTick));
				status.SetName("Ada L.");
				// Pushes the renamed player's info to the team.
				NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.crUpdateTeamInfo());

				// What Ben's fetch shows: the team's name, the message, the player's request, new name and stars.
				JsonElement team = default(JsonElement);
				Assert.True(GameRun.WaitFor(() =>
				{
					team = Post("liteapi/team_fetchall", new { TInfo = new { UDID = Ben } });
					return team.GetProperty("teamMembers").EnumerateArray().Any(m => m.GetProperty("Name").GetString() == "Ada L.");
				}));
				Assert.Equal("Lane Gang", team.GetProperty("teamInfo").GetProperty("Name").GetString());
				Assert.Contains(team.GetProperty("teamInfo").GetProperty("Msg").EnumerateArray(), m => JsonDocument.Parse(m.GetString()).RootElement.GetProperty("Msg").GetString() == "Hello team");
				JsonElement ada = team.GetProperty("teamMembers").EnumerateArray().First(m => m.GetProperty("UDID").GetString() == Me);
				// The player's Req holds a positive time from the ask, Star equals the total stars
				// saved, and Heart is expected to be 1.
				Assert.True(JsonDocument.Parse(ada.GetProperty("Req").GetString()).RootElement.GetProperty("time").GetInt64() > 0);
				Assert.Equal(UserDataManager.Instance.LevelDataSave.GetLevelStarTotal(), ada.GetProperty("Star").GetInt32());
				Assert.Equal(1, ada.GetProperty("Heart").GetInt32());
			}
			finally
			{
				if (view != null)
					view.Close();
				// Clears the team id and name and puts back the member counts, invites, helps, ask
				// tick and team lists.
				status.SetTeamId(string.Empty);
				status.SetTeamName(string.Empty);
				status.SetCurrentTeamMember(members);
				status.SetMaxTeamMember(maxMembers);
				status.SetTeamInvites(invites);
				status.SetTeamHelps(helps);
				status.SetAskLifeTick(askTick);
				Social.TeamMembers.Clear();
				Social.ChatInfos.Clear();
				Social.ExtraLives.Clear();
			}
		}
	}

	[Fact]
	public void FeedbackReachesTheFeedbackServer()
	{
		GameRun.Start();

		// Success shows as the logged message once the coroutine has sent the text.
		Assert.True(Logs("Send message successfully", () => NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.crFeedback("Level 12 is hard Email: ada.lane@mail.example"))));
	}

	/// <summary>A store receipt as the billing library hands it out for a paid purchase.</summary>
	static string GoogleReceipt(string productId, string signature)
	{
		// The receipt nests JSON in strings. The purchase JSON sits inside the payload, which sits
		// inside the receipt. purchaseState 0 is the paid state.
		string json = JsonSerializer.Serialize(new { orderId = "GPA.0000-0001", packageName = "com.fenberio.valtefen", productId, purchaseTime = 1714550400000, purchaseState = 0, purchaseToken = "token-0001" });
		string payload = JsonSerializer.Serialize(new { json, signature });
		return JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = "GPA.0000-0001", Payload = payload });
	}

	/// <summary>The purchase record that the action adds.</summary>
	static IAPData Purchase(Action action)
	{
		// Notes the receipts held before the action, then Single returns the one record with a new
		// receipt. It throws if the action adds no record or more than one.
		List<string> before = Social.VerityIAPDic.Keys.ToList();
		action();
		return Social.VerityIAPDic.Values.Single(p => !before.Contains(p.Receipt));
	}

	[Fact]
	public void StorePurchasesGrantNothingUnpaidOrWithTheReceiptRefusedAndRestoreFindsNothing()
	{
		GameRun.Start();
		UnityIAPController store = NetworkHost.Instance.iapController;
		// Uses the first diamond pack's price, purchase id and diamond count.
		GameDataDiamond.DiamondInformation pack = ((GameDataDiamond)(object)GameDiamondManager.Instance.DiamondProductDic[0]).diamondInformation;
		int diamonds = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
		int purchases = UserStatusManager.Instance.GetIAPCount();
		int fails = UserStatusManager.Instance.GetFailPurchaseCount();
		try
		{
			// With no paid purchase queued, the purchase ends Failed.
			IAPData unpaid = Purchase(() => store.ProcessPayment(pack.Price, pack.PurchaseId, pack.Diamond));
			Assert.Equal(IAPData.IAPState.Failed, unpaid.State);

			// The paid purchase carries a receipt whose signature is refused, so it also ends
			// Failed but keeps the signature among its tokens.
			StandInStore.PayNextPurchase(GoogleReceipt(pack.PurchaseId, "c2lnbmF0dXJl"));
			IAPData paid = Purchase(() => store.ProcessPayment(pack.Price, pack.PurchaseId, pack.Diamond));
			Assert.True(GameRun.WaitFor(() => paid.State == IAPData.IAPState.Failed));
			Assert.Equal("c2lnbmF0dXJl", paid.tokens["signature"]);

			// A view's own id for the weekly card is bought under the id the store is set up with.
			IAPData card = Purchase(() => store.ProcessPayment(UnityIAPController.WeeklyCardPrice, "com.valvitix.weeklycard", UnityIAPController.WeeklyCardValue));
			Assert.Equal(UnityIAPController.WeeklyCardPack, card.ItemID);
			Assert.Equal(IAPData.IAPState.Failed, card.State);

			// Restoring finds nothing, raises exactly one message, and its status returns to None
			// within three seconds.
			using (Heard<ShowMessageEvent> messages = new Heard<ShowMessageEvent>())
			{
				NetworkHost.Instance.StartCoroutine(store.crRestoreProcess());
				Assert.True(GameRun.RunUntil(() => store.restoreStatus == UnityIAPController.RestoreStatus.None, 3f));
				Assert.Equal(1, messages.Count);
			}
			// No record stays, the diamonds and purchase count are unchanged, and each of the
			// three failures added to the fail count.
			Assert.Empty(Social.VerityIAPDic);
			Assert.Equal(diamonds, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
			Assert.Equal(purchases, UserStatusManager.Instance.GetIAPCount());
			Assert.Equal(fails + 3, UserStatusManager.Instance.GetFailPurchaseCount());
		}
		finally
		{
			CloseMessages();
			UserStatusManager.Instance.SetFailPurchaseCount(fails);
		}
	}

	[Fact]
	public void AWatchedAdGivesItsReward()
	{
		GameRun.Start();
		AdsUtility ads = AdsUtility.Instance;
		int coins = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
		int lifeCount = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
		int ticketCount = UserStatusManager.Instance.GetChristmasTicket();
		// Each rewarded location is expected to raise its own event once.
		using (Heard<AdRestoreLifeFinishEvent> lives = new Heard<AdRestoreLifeFinishEvent>())
		using (Heard<PlusFiveVideoEvent> moves = new Heard<PlusFiveVideoEvent>())
		using (Heard<AdExtraHammerFinishEvent> hammers = new Heard<AdExtraHammerFinishEvent>())
		using (Heard<AdRestoreTicketFinishEvent> tickets = new Heard<AdRestoreTicketFinishEvent>())
		using (Heard<FreeSpinEvent> spins = new Heard<FreeSpinEvent>())
		{
			try
			{
				ads.ShowRewarded(AdsUtility.AdLocation.AddStamina);
				Assert.True(GameRun.RunUntil(() => lives.Count == 1, 3f));
				ads.ShowRewarded(AdsUtility.AdLocation.PlusFive);
				Assert.True(GameRun.RunUntil(() => moves.Count == 1, 3f));
				ads.ShowRewarded(AdsUtility.AdLocation.FailPass);
				Assert.True(GameRun.RunUntil(() => hammers.Count == 1, 3f));
				Assert.True(GameLevelManager.Instance.FreeHammer);
				ads.ShowRewarded(AdsUtility.AdLocation.FreeTicket);
				Assert.True(GameRun.RunUntil(() => tickets.Count == 1, 3f));
				ads.ShowRewarded(AdsUtility.AdLocation.FreeSpin);
				Assert.True(GameRun.RunUntil(() => spins.Count == 1, 3f));
				ads.ShowRewarded(AdsUtility.AdLocation.CoinShop);
				Assert.True(GameRun.RunUntil(() => UserItemManager.Instance.GetCount(UserItemManager.diamondId) > coins, 3f));
				// The coin shop reward adds between 2 and 10 diamonds.
				Assert.InRange(UserItemManager.Instance.GetCount(UserItemManager.diamondId) - coins, 2, 10);
			}
			finally
			{
				// A purchase within ten seconds of a video would keep interstitials off (SwitchIAPStatus stops the timers).
				GameRun.Run(10.5f);
				CloseMessages();
				GameLevelManager.Instance.FreeHammer = false;
				PutBack(UserItemManager.diamondId, coins);
				PutBack(UserItemManager.staminaId, lifeCount);
				UserStatusManager.Instance.SetChristmasTicket(ticketCount);
			}
		}
	}

	[Fact]
	public void InterstitialsAndTheBannerShowFromLevelTenAndNotForNoAdsBuyers()
	{
		GameRun.Start();
		AdsUtility ads = AdsUtility.Instance;
		UserStatusManager status = UserStatusManager.Instance;
		int level = status.GetClearedLevel();
		int logins = status.GetAccumulateLogin();
		long noAds = status.GetNoAdsPurchase();
		long shown = status.GetAdInterTime();
		int impressions = status.GetInterstitialImpression();
		long watched = status.GetTotalInterTime();
		try
		{
			// Sets three accumulated logins, no no-ads purchase and no interstitial shown.
			status.SetAccumulateLogin(3);
			status.SetNoAdsPurchase(0);
			status.SetAdInterTime(0);
			ads.LoadInterstitial();
			// No rewarded video or purchase has just ended.
			GameRun.Run(11f);

			// At cleared level 5 the interstitial count stays 0 and the banner stays hidden.
			status.SetClearedLevel(5);
			ads.ShowInterstitial(AdsUtility.AdInterLocation.LevelStart);
			ads.ShowBanner();
			GameRun.Run(2f);
			Assert.Equal(0, status.GetAdInterTime());
			Assert.False(IronSource.BannerShown);

			// At cleared level 12 one interstitial is counted and the banner shows.
			status.SetClearedLevel(12);
			ads.ShowInterstitial(AdsUtility.AdInterLocation.LevelStart);
			ads.ShowBanner();
			GameRun.Run(4f);
			Assert.Equal(1, status.GetAdInterTime());
			Assert.True(IronSource.BannerShown);

			// Buying no-ads hides the banner (UserSocialManager.GrantGift).
			status.SetNoAdsPurchase(1);
			ads.HideBanner();
			ads.ShowInterstitial(AdsUtility.AdInterLocation.LevelStart);
			ads.ShowBanner();
			GameRun.Run(2f);
			Assert.Equal(1, status.GetAdInterTime());
			Assert.False(IronSource.BannerShown);
		}
		finally
		{
			ads.HideBanner();
			status.SetClearedLevel(level);
			status.SetAccumulateLogin(logins);
			status.SetNoAdsPurchase(noAds);
			status.SetAdInterTime(shown);
			status.SetInterstitialImpression(impressions);
			status.SetTotalInterTime(watched);
		}
	}

	[Fact]
	public void PausingSchedulesTheRemindersAndResumingCancelsThem()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int saleNotice = status.GetCardSaleNotif();
		long saleTick = status.GetCardSaleTick();
		try
		{
			// Sends OnApplicationPause(true) to every behaviour. Reminders 2 and 109 must repeat
			// every 24 hours and every 7 days, in milliseconds.
			PlayerLoop.SendToAll("OnApplicationPause", true);
			Assert.Contains(LocalNotification.ScheduledNotifications, n => n.id == 2 && n.repeatMs == 24L * 3600 * 1000);
			Assert.Contains(LocalNotification.ScheduledNotifications, n => n.id == 109 && n.repeatMs == 7L * 24 * 3600 * 1000);

			PlayerLoop.SendToAll("OnApplicationPause", false);
			// Resuming cancels reminder 2.
			Assert.DoesNotContain(LocalNotification.ScheduledNotifications, n => n.id == 2);
		}
		finally
		{
			// Puts back the card sale notice and tick read before the pause.
			status.SetCardSaleNotif(saleNotice);
			status.SetCardSaleTick(saleTick);
		}
	}

	[Fact]
	public void AnalyticsEventsReachTheAppEventsAndTheAttributionStandIns()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int completed = FB.LoggedAppEvents.Count(e => e == "level_progression");
		// One completed game should log one more level_progression app event and a level-achieved
		// event.
		Singleton<BIUtility>.Instance.CompleteGame(1200, 3, 0, 0, 20, 0f, 0f);
		Assert.True(GameRun.RunUntil(() => FB.LoggedAppEvents.Count(e => e == "level_progression") == completed + 1, 1f));
		Assert.Contains("fb_mobile_level_achieved", FB.LoggedAppEvents);

		// The game started again on the day after the first one reports the second day's login. That
		// start resets the day's state: the save is put back afterwards, as it was.
		string saved = Path.Combine(Path.GetTempPath(), "game-tests-save-" + Guid.NewGuid().ToString("N"));
		// Copies every save file to a temp folder before the day is changed.
		Directory.CreateDirectory(saved);
		foreach (string file in Directory.GetFiles(GameRun.DataDir))
			File.Copy(file, Path.Combine(saved, Path.GetFileName(file)));
		GameObject restart = new GameObject("BIUtility");
		try
		{
			// Marks today as the first login day and moves the clock one day on. A fresh BIUtility
			// then reports the second day's login once a frame has run.
			status.SetFirstLoginYear(UnbiasedTime.Instance.Now().Year);
			status.SetFirstLoginDay(UnbiasedTime.Instance.Now().DayOfYear);
			UnbiasedTime.Offset += TimeSpan.FromDays(1);
			restart.AddComponent<BIUtility>();
			PlayerLoop.RunFrame();
			Assert.Contains(Adjust.TrackedEvents, e => e.eventToken == "ADJUST_DAY2_LOGIN_EVENT_TOKEN");
		}
		finally
		{
			// Destroys the extra component and resets the clock. It then copies the saved files
			// back over the folder and forgets the managers, so they reload the restored save.
			UnityEngine.Object.Destroy(restart);
			UnbiasedTime.Offset = TimeSpan.Zero;
			foreach (string file in Directory.GetFiles(saved))
				File.Copy(file, Path.Combine(GameRun.DataDir, Path.GetFileName(file)), true);
			GameRun.Forget(typeof(UserStatusManager));
			GameRun.Forget(typeof(UserItemManager));
			GameRun.Forget(typeof(UserDataManager));
			GameRun.Forget(typeof(UserSocialManager));
		}
	}
}
