/*
 * Checks the game's server commands end to end. NetworkHost sends the player's commands. A second
 * player is played by posting JSON straight to the server at GameRun.ServerUrl. Every test first
 * gets the player's own id through OwnId. Results are read back from the singleton managers' saves
 * and polled with GameRun.WaitFor, because replies arrive after the calls return. The last test
 * points the game server at a listener that never answers, and restores the URL in finally because
 * the managers outlive each test.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using PelviRio;
using Xunit;

public class CommandProtocolTests
{
	/// <summary>
	/// One client serves every test's direct requests, and each call blocks on .Result, so a test
	/// waits for the server's reply before going on.
	/// </summary>
	static readonly HttpClient http = new HttpClient();

	/// <summary>The player's server id, fetched as the cheat panel's command test does when there is none yet.</summary>
	static string OwnId()
	{
		GameRun.Start();
		// A fetch is sent only when the save has no id yet; once one is stored, later tests reuse
		// it.
		if (string.IsNullOrEmpty(UserStatusManager.Instance.GetCurrentUserId()))
		{
			NetworkHost.Instance.FetchUDID();
			Assert.True(GameRun.WaitFor(() => !string.IsNullOrEmpty(UserStatusManager.Instance.GetCurrentUserId())));
		}
		return UserStatusManager.Instance.GetCurrentUserId();
	}

	/// <summary>Another player's command, sent straight to the stand-in server.</summary>
	static JsonElement OtherPlayer(string route, string json)
	{
		// The reply must be JSON, or Parse throws; its status code is never read.
		HttpResponseMessage reply = http.PostAsync(GameRun.ServerUrl + route, new StringContent(json, Encoding.UTF8, "application/json")).Result;
		return JsonDocument.Parse(reply.Content.ReadAsStringAsync().Result).RootElement;
	}

	static string NewOtherPlayer()
	{
		return OtherPlayer("fetchudid", "{\"HTTPUUID\":\"t\",\"UDID\":\"\"}").GetProperty("UDID").GetString();
	}

	/// <summary>The hammers in the save that the server holds for the player.</summary>
	static int ServerHammers(string id)
	{
		// Returns -1 both when the server holds no save for the id and when the save has no hammer
		// entry.
		JsonElement reply = OtherPlayer("fetchalluserdatas", "{\"HTTPUUID\":\"t\",\"UDID\":\"" + id + "\"}");
		if (!reply.TryGetProperty("DataJson", out JsonElement text))
			return -1;
		// DataJson is a JSON document stored as a string, so it is parsed a second time. Items sit
		// in two parallel arrays matched by index: with keys [1, hammerId] and values [50, 3], the
		// loop stops at i = 1 and returns 3.
		JsonElement data = JsonDocument.Parse(text.GetString()).RootElement;
		int i = 0;
		foreach (JsonElement key in data.GetProperty("UserItemsKeys").EnumerateArray())
		{
			if (key.GetInt32() == UserItemManager.hammerId)
				return data.GetProperty("UserItemsValues")[i].GetInt32();
			i++;
		}
		return -1;
	}

	static bool Has(List<MessageData> list, string id)
	{
		return list.Exists(m => m.FriendUDID == id);
	}

	[Fact]
	public void FetchUdidGivesThePlayerTheServersId()
	{
		string id = OwnId();

		Assert.False(string.IsNullOrEmpty(id));
		Assert.Equal("K" + id, UserStatusManager.Instance.GetName());
	}

	[Fact]
	public void FriendRequestSentIsRecordedAndTheFriendsAnswerArrivesWithTheSocialInfos()
	{
		string own = OwnId();
		string friend = NewOtherPlayer();

		NetworkHost.Instance.AddFriend(friend);
		Assert.True(Has(UserSocialManager.Instance.SocialSave.AddFriends, friend));
		// A condition that is never true makes WaitFor a fixed one-second pause; its result is
		// ignored. The pause lets the request reach the server before the friend answers it.
		GameRun.WaitFor(() => false, 1f);

		// The friend confirms from their side; only the following FetchSocialInfos brings the
		// Confirm state into the player's AddFriends list.
		OtherPlayer("confirmaddfriend", "{\"HTTPUUID\":\"t\",\"UDID\":\"" + friend + "\",\"FriendUDID\":\"" + own + "\"}");
		NetworkHost.Instance.FetchSocialInfos();
		Assert.True(GameRun.WaitFor(() => UserSocialManager.Instance.SocialSave.AddFriends.Exists(m => m.FriendUDID == friend && m.State == (byte)MessageData.MState.Confirm)));
	}

	[Fact]
	public void LivesAskedByFriendsAreConfirmedOrIgnored()
	{
		string own = OwnId();
		string asker = NewOtherPlayer();
		string ignored = NewOtherPlayer();
		OtherPlayer("requeststamina", "{\"HTTPUUID\":\"t\",\"UDID\":\"" + asker + "\",\"FriendUDID\":\"" + own + "\"}");
		OtherPlayer("requeststamina", "{\"HTTPUUID\":\"t\",\"UDID\":\"" + ignored + "\",\"FriendUDID\":\"" + own + "\"}");
		NetworkHost.Instance.FetchSocialInfos();
		Assert.True(GameRun.WaitFor(() => Has(UserSocialManager.Instance.SocialSave.RequestStaminas, asker) && Has(UserSocialManager.Instance.SocialSave.RequestStaminas, ignored)));
		int sent = UserStatusManager.Instance.GetSendLife();

		NetworkHost.Instance.ConfirmRequestStamina(asker);
		NetworkHost.Instance.IgnoreRequestStamina(ignored);

		Assert.True(GameRun.WaitFor(() => !Has(UserSocialManager.Instance.SocialSave.RequestStaminas, asker) && !Has(UserSocialManager.Instance.SocialSave.RequestStaminas, ignored)));
		// Both requests leave the list, but only the confirmed one counts as a life sent, so the
		// count rises by exactly one.
		Assert.Equal(sent + 1, UserStatusManager.Instance.GetSendLife());

		NetworkHost.Instance.RequestStamina(asker);
		Assert.True(GameRun.WaitFor(() => Has(UserSocialManager.Instance.SocialSave.AddStaminas, asker)));
	}

	[Fact]
	public void ScoreSentComesBackInTheLevelsRank()
	{
		string own = OwnId();

		NetworkHost.Instance.UpdateScore(7, 12345);
		// A one-second pause lets the score be stored before the rank is asked for. The rank is
		// looked up by the level as the string "7", and the score comes back as a string.
		GameRun.WaitFor(() => false, 1f);
		NetworkHost.Instance.FetchRank(7);

		List<FriendScore> scores = null;
		Assert.True(GameRun.WaitFor(() => UserSocialManager.Instance.SocialSave.TrytoGetWorldScores("7", out scores)));
		Assert.Contains(scores, s => s.UDID == own && s.Score == "12345");
	}

	[Fact]
	public void DataUploadedComesBackWithTheFetch()
	{
		string own = OwnId();
		UserItemManager.Instance.AddItem(UserItemManager.hammerId, 2);
		int hammers = UserItemManager.Instance.GetCount(UserItemManager.hammerId);

		GameUpdateMain.Instance.UploadDatasImmediately();
		Assert.True(GameRun.WaitFor(() => ServerHammers(own) == hammers));
		// All hammers are removed locally, so the count can only return to its uploaded value
		// through FetchData.
		UserItemManager.Instance.TryRemoveItem(UserItemManager.hammerId, hammers);
		NetworkHost.Instance.FetchData();

		Assert.True(GameRun.WaitFor(() => UserItemManager.Instance.GetCount(UserItemManager.hammerId) == hammers));
	}

	[Fact]
	public void NoAnswerInTimeGivesTheHandlerTheTimeOutCode()
	{
		OwnId();
		// Port 0 takes a free port. The listener accepts connections but never replies, so the
		// command can end only by timing out.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		NetworkManager.Instance.SetServerURL(ServerType.Game, "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
		try
		{
			NetworkHost.Instance.StartNeedCallCmd(CmdType.ChangePortrait);
			NetworkHost.Instance.ChangePortrait();

			// The command must still be pending after 29 seconds of game time and must be cleared
			// within 2 more, so its time-out falls between 29 and 31 seconds.
			Assert.False(GameRun.RunUntil(() => !NetworkHost.Instance.IsNeedCallingCmd(CmdType.ChangePortrait), 29f));
			Assert.True(GameRun.RunUntil(() => !NetworkHost.Instance.IsNeedCallingCmd(CmdType.ChangePortrait), 2f));
		}
		finally
		{
			NetworkManager.Instance.SetServerURL(ServerType.Game, GameRun.ServerUrl);
			silent.Stop();
		}
	}
}
