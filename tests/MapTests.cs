/*
 * Drives the shared running game through its title and world map, mostly by taps and frame
 * stepping, and then checks the saved player state each tap should change. Every test begins with
 * GameRun.Start or a helper that calls it, and the game boots only once, so the cleared level,
 * lives, gems and offers already shown carry over from test to test. For that reason most tests
 * record the values they change and put them back in a finally block. The orderer sorts TitleTests
 * (index -1 in its list) before MapTests (index 0), so the title tests see the boot's title scene
 * before any scene switch. RunUntil waits on the game clock for local work, and WaitFor waits on
 * the wall clock where the game talks to the local server.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The title that the boot shows; stays on it, so it runs with the tests that need the title.</summary>
public class TitleTests
{
	/// <summary>
	/// Checks the title as the boot leaves it. It only reads and changes nothing, so it can run in
	/// any order among the title tests.
	/// </summary>
	[Fact]
	public void BootShowsTheTitleWithItsPlayButtonAndTexts()
	{
		// The first call boots the game into GameLoading, and later calls return at once, so
		// whichever test runs first pays for the whole start.
		GameRun.Start();
		GameInitLoading title = Object.FindObjectOfType<GameInitLoading>();
		// Asserting here turns a missing title into a named failure instead of a
		// NullReferenceException at the first transform lookup below.
		Assert.NotNull(title);
		// GetActiveScene builds its Scene from PlayerLoop.activeScene, so this checks which scene
		// the loop last loaded, not an object in it.
		Assert.Equal("GameLoading", SceneManager.GetActiveScene().name);

		// Other tests may move the cleared level on without the title's refresh: either play button will do.
		Transform[] play = { title.transform.Find("JumpToNextScene1"), title.transform.Find("JumpToNextScene2") };
		// Assert.Single with a predicate needs exactly one of the two buttons active in the
		// hierarchy. Both showing or neither showing fails the test, and the one found is
		// returned.
		Transform shown = Assert.Single(play, b => b.gameObject.activeInHierarchy);
		string label = shown.GetComponentInChildren<Text>().text;
		// The first button must read exactly "Play", and the second must read "Level " followed by
		// a number. If the second shows, the cleared level was moved on earlier.
		Assert.True(shown == play[0] ? label == "Play" : label.StartsWith("Level "), "play button says " + label);
		Assert.True(title.transform.Find("Content").gameObject.activeInHierarchy);
		Assert.Equal("Done!", title.transform.Find("LoadingTxt").GetComponent<Text>().text);
		Assert.True(title.transform.Find("SpecialEventText").gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Reaches the shop from the title and checks that tapping the weekly card, with no purchase
	/// completed, leaves the card tick alone and counts one failed purchase.
	/// </summary>
	[Fact]
	public void WeeklyCardInTheTitleShopOnceItsLevelIsReachedIsNotGivenUnpaid()
	{
		GameRun.Start();
		GameInitLoading title = Object.FindObjectOfType<GameInitLoading>();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		// Raises the cleared level to at least the first value of array entry 4 and never lowers
		// it, because Math.Max keeps a higher saved level. The card's level condition then holds
		// whatever earlier tests left.
		status.SetClearedLevel(System.Math.Max(cleared, ((GameDataArray)GameArrayManager.Instance.ArrayDic[4]).Value[0]));
		// The card tick and the failure count are snapshots: the asserts below compare with them
		// instead of with fixed numbers, since earlier tests may have changed both.
		long card = status.GetWeeklyCardTick();
		long fails = status.GetFailPurchaseCount();
		try
		{
			Assert.True(ExecuteEvents.Tap(title.transform.Find("ShopButton").gameObject));
			// The shop appears a frame or more after the tap, so a FindObjectOfType right after it
			// could return null. RunUntil polls for up to 5 game seconds.
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIDiamondView>() != null, 5f), "the shop did not open");
			// One more game second lets the shop build its cells before CardCell is read.
			GameRun.Run(1f);
			UIDiamondView shop = Object.FindObjectOfType<UIDiamondView>();
			Assert.True(ExecuteEvents.Tap(shop.CardCell.gameObject), "no weekly card on sale");
			GameRun.Run(1f);
			// An unpaid tap must not start the card, so its tick stays as snapshotted, while the
			// failure count grows by exactly one (for example, from 3 to 4).
			Assert.Equal(card, status.GetWeeklyCardTick());
			Assert.Equal(fails + 1, status.GetFailPurchaseCount());
			Assert.True(ExecuteEvents.Tap(shop.transform.Find("CloseButton").gameObject));
		}
		finally
		{
			// These restores run even when an assert above throws, so later tests see the original
			// cleared level. The card tick needs no restore, because the test asserts it never
			// changed.
			status.SetClearedLevel(cleared);
			status.SetFailPurchaseCount(fails);
		}
	}

	/// <summary>
	/// Checks the team view's three tabs: each shows exactly its own panel. Signed out, the team
	/// tab offers to connect.
	/// </summary>
	[Fact]
	public void TeamViewFromTheTitleShowsOnePanelPerTab()
	{
		GameRun.Start();
		GameInitLoading title = Object.FindObjectOfType<GameInitLoading>();
		// Gives a team view left open by an earlier test up to 2 game seconds to go away. The
		// result is not checked.
		GameRun.RunUntil(() => Object.FindObjectOfType<UITeamView>() == null, 2f);
		Assert.True(ExecuteEvents.Tap(title.transform.Find("TeamButton").gameObject));
		GameRun.Run(1f);
		Transform view = Object.FindObjectOfType<UITeamView>().transform;
		string[] panels = { "RewardsPanel", "ChatPanel", "TeamPanel" };
		// Where keeps the order of the panels array, so comparing with a one-element array means
		// exactly that panel is active by its own flag, and the other two are not.
		Assert.Equal(new[] { "RewardsPanel" }, panels.Where(p => view.Find(p).gameObject.activeSelf));

		Assert.True(ExecuteEvents.Tap(view.Find("ChatTab").gameObject));
		// Tab taps are checked straight after the tap with no frames run, so the panel switch has
		// to happen inside the tap's handler.
		Assert.Equal(new[] { "ChatPanel" }, panels.Where(p => view.Find(p).gameObject.activeSelf));
		Assert.True(ExecuteEvents.Tap(view.Find("TeamTab").gameObject));
		Assert.Equal(new[] { "TeamPanel" }, panels.Where(p => view.Find(p).gameObject.activeSelf));
		Assert.True(view.Find("TeamPanel/teamConnectPanel").gameObject.activeSelf, "signed out, the team tab should offer to connect");
		Assert.True(ExecuteEvents.Tap(view.Find("CloseButton").gameObject));
	}

	/// <summary>
	/// Flips music and notifications, sends feedback once too short and once long enough, then
	/// flips both settings back so the saved status ends as it started.
	/// </summary>
	[Fact]
	public void TitleSettingsToggleMusicAndNotificationsAndSendFeedback()
	{
		GameRun.Start();
		GameInitLoading title = Object.FindObjectOfType<GameInitLoading>();
		UserStatusManager status = UserStatusManager.Instance;
		ExecuteEvents.Tap(title.transform.Find("SettingButton").gameObject);
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UISettingView>() != null, 5f), "the settings did not open");
		GameRun.Run(1f);
		Transform view = Object.FindObjectOfType<UISettingView>().transform;
		bool music = status.GetMusicToggle();
		bool notifications = status.GetNotificationToggle();

		// Music has two buttons, one per state, and the test taps the one for the opposite state.
		// With music on it taps Music0, and the next assert expects the toggle to turn off.
		Assert.True(ExecuteEvents.Tap(view.Find(music ? "Music0" : "Music1").gameObject));
		Assert.True(ExecuteEvents.Tap(view.Find("NotificationButton").gameObject));
		Assert.Equal(!music, status.GetMusicToggle());
		Assert.Equal(!notifications, status.GetNotificationToggle());

		// The feedback counter is read before sending, so a rejected send can be told from an
		// accepted one by whether it moved.
		long sent = status.GetFeedback();
		Assert.True(ExecuteEvents.Tap(view.Find("ContactUsButton").gameObject));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFeedback>() != null, 5f), "the feedback form did not open");
		GameRun.Run(1f);
		UIFeedback form = Object.FindObjectOfType<UIFeedback>();
		// This message is 17 characters long, under the 20 that the popup asks for, so the send
		// must be refused and the counter must stay put.
		form.input.text = "Map won't scroll.";
		form.email.text = "player@mail.example";
		Assert.True(ExecuteEvents.Tap(form.transform.Find("SendButton").gameObject));
		GameRun.Run(1f);
		Assert.Equal(sent, status.GetFeedback());
		// The refusal shows as a common popup whose text is compared exactly. Its OK button is
		// then tapped so the popup does not cover the form for the second send.
		Assert.Equal("Please write at least 20 characters!", Object.FindObjectOfType<UICommonPopup>().message.text);
		Assert.True(ExecuteEvents.Tap(Object.FindObjectOfType<UICommonPopup>().OkButton.gameObject));
		// This message is 36 characters long, over the limit, so the same form can send it without
		// being reopened.
		form.input.text = "The third world map will not scroll.";
		Assert.True(ExecuteEvents.Tap(form.transform.Find("SendButton").gameObject));
		// The count moves straight after the tap with no frames run, and the email given in the
		// form is saved with it.
		Assert.Equal(sent + 1, status.GetFeedback());
		Assert.Equal("player@mail.example", status.GetFeedbackEmail());
		// Only the form's closing takes frames; the test waits up to 5 game seconds for it.
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFeedback>() == null, 5f), "the feedback form stayed open");

		// The reverse music button and a second notification tap put both settings back, so later
		// tests meet the player's original choices.
		Assert.True(ExecuteEvents.Tap(view.Find(music ? "Music1" : "Music0").gameObject));
		Assert.True(ExecuteEvents.Tap(view.Find("NotificationButton").gameObject));
		Assert.True(ExecuteEvents.Tap(view.Find("CloseButton").gameObject));
	}
}

/// <summary>The world map and what it opens, by taps; switches scenes, so it runs after the title's tests.</summary>
public class MapTests
{
	/// <summary>
	/// Reaches the map from wherever the shared game stands. It loads the main menu only when no
	/// map object exists, waits up to 10 game seconds for one, and then lets the map's start-up
	/// run.
	/// </summary>
	static GameMenuMain OnMap()
	{
		GameRun.Start();
		if (Object.FindObjectOfType<GameMenuMain>() == null)
			UILoadLevelManager.LoadMainMenu();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameMenuMain>() != null, 10f), "the map did not load");
		// A fixed 3 game seconds lets the map finish its opening before the lock flag is read. The
		// wait for the lock after it is not asserted.
		GameRun.Run(3f);
		// The map's own popups (a story comic, say) hold the screen until they end.
		GameRun.RunUntil(() => !GameMenuMain.Instance.bLockScreen, 15f);
		return GameMenuMain.Instance;
	}

	/// <summary>Lets a title that is still showing its popups finish them, so that none is left half-done.</summary>
	static void TitleSettled()
	{
		// The first play button's enabled flag is used as the sign that the title has finished its
		// popups. The returning-player test shows it disabled during the spin and enabled after
		// it.
		GameInitLoading title = Object.FindObjectOfType<GameInitLoading>();
		if (title != null)
			GameRun.RunUntil(() => title.transform.Find("JumpToNextScene1").GetComponent<Button>().enabled, 20f);
	}

	/// <summary>Goes back to the title, as leaving a level does, and waits for the new one.</summary>
	static GameInitLoading ReloadTitle()
	{
		// Settling first keeps a popup that was half-run on the old title from carrying into the
		// new one.
		TitleSettled();
		// The old title can still be found until the scene swaps, so the wait needs a title object
		// different from this one, not just any title.
		GameInitLoading before = Object.FindObjectOfType<GameInitLoading>();
		UILoadLevelManager.LoadLoading();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameInitLoading>() != null && Object.FindObjectOfType<GameInitLoading>() != before, 10f), "the title did not load");
		return Object.FindObjectOfType<GameInitLoading>();
	}

	/// <summary>
	/// Checks for null first, so that a wrong path fails with an assertion instead of a
	/// NullReferenceException on button.gameObject. The message names the button that could not be
	/// tapped.
	/// </summary>
	static void Tap(Transform button)
	{
		Assert.NotNull(button);
		Assert.True(ExecuteEvents.Tap(button.gameObject), button.name + " could not be tapped");
	}

	/// <summary>Opens a side scene by its button in the map's grid and lets it start.</summary>
	static void OpenSideScene(GameMenuMain map, string button, string scene)
	{
		// Side-scene buttons sit under the map's hud grid, so the button name alone picks the
		// path.
		Tap(map.transform.Find("mapHud/expandGrid/" + button));
		// The wait ends only when the named scene is active and the map object is gone too. The
		// extra second lets the side scene run its start.
		Assert.True(GameRun.RunUntil(() => SceneManager.GetActiveScene().name == scene && Object.FindObjectOfType<GameMenuMain>() == null, 10f), scene + " did not load");
		GameRun.Run(1f);
	}

	/// <summary>Taps a side scene's back button and waits for the map.</summary>
	static void BackToMap(Transform backButton)
	{
		// The scene name is read before the tap so that the failure message can still name the
		// scene that offered no way back.
		string scene = SceneManager.GetActiveScene().name;
		Tap(backButton);
		Assert.True(GameRun.RunUntil(() => SceneManager.GetActiveScene().name == "GameMainMenu" && Object.FindObjectOfType<GameMenuMain>() != null, 10f), "no way back from " + scene);
	}

	/// <summary>
	/// Moves the stamina count to an exact target. For example, with 3 lives and a target of 1 it
	/// removes 2, and with 0 lives and a target of 5 it adds 5. Equal counts go to AddItem with 0.
	/// </summary>
	static void SetLives(int lives)
	{
		int now = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
		if (now > lives)
			UserItemManager.Instance.TryRemoveItem(UserItemManager.staminaId, now - lives);
		else
			UserItemManager.Instance.AddItem(UserItemManager.staminaId, lives - now);
	}

	/// <summary>
	/// Finds the level's cell on the map by its Number text. First throws if that level is not on
	/// the world now shown, so callers must have the right world loaded.
	/// </summary>
	static UILoadLevelView OpenLevel(int level)
	{
		GameLevel cell = Object.FindObjectsOfType<GameLevel>().First(l => l.transform.Find("Number").GetComponent<Text>().text == level.ToString());
		Tap(cell.transform.Find("Button"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UILoadLevelView>() != null, 5f), "the level popup did not open");
		// Two game seconds let the popup open fully before its label is read.
		GameRun.Run(2f);
		UILoadLevelView popup = Object.FindObjectOfType<UILoadLevelView>();
		// Checks that the popup belongs to the level tapped: level 1 must read "Level 1".
		Assert.Equal("Level " + level, popup.transform.Find("levelNum").GetComponent<Text>().text);
		return popup;
	}

	/// <summary>
	/// Tries to start level 1 first with no lives, which must offer the refill view and stay on the
	/// map, and then with a life, which must load the puzzle.
	/// </summary>
	[Fact]
	public void LevelPopupStartsThePuzzleWithALifeAndOffersLivesWithout()
	{
		OnMap();
		UserStatusManager status = UserStatusManager.Instance;
		int lives = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
		long unlimited = status.GetUnlimitedStaminaTicks();
		try
		{
			// Clears unlimited stamina, empties the lives and resets the stamina ticks, so nothing
			// covers the start and the no-lives path is taken.
			status.SetUnlimitedStaminaTicks(0);
			SetLives(0);
			status.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
			UILoadLevelView popup = OpenLevel(1);
			Tap(popup.transform.Find("startLevleBtn"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIRestoreLifeView>() != null, 5f), "no refill-lives view without lives");
			// The refill view must open over the map; the scene name shows the puzzle was not
			// loaded.
			Assert.Equal("GameMainMenu", SceneManager.GetActiveScene().name);
			GameRun.Run(2f);
			Tap(Object.FindObjectOfType<UIRestoreLifeView>().transform.Find("CloseButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIRestoreLifeView>() == null, 5f), "the refill-lives view did not close");
			Tap(popup.transform.Find("CloseButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UILoadLevelView>() == null, 5f), "the level popup did not close");
			Assert.Equal("GameMainMenu", SceneManager.GetActiveScene().name);
		}
		finally
		{
			// Restores unlimited stamina and lives even if the no-lives path fails, so the second
			// half and later tests start from the player's own counts.
			status.SetUnlimitedStaminaTicks(unlimited);
			SetLives(lives);
		}

		// One life is added so the second start is possible even when the saved count was zero.
		UserItemManager.Instance.AddItem(UserItemManager.staminaId, 1);
		UILoadLevelView again = OpenLevel(1);
		Tap(again.transform.Find("startLevleBtn"));
		Assert.True(GameRun.RunUntil(() => SceneManager.GetActiveScene().name == "PuzzleGame" && GameMain.Instance != null, 20f), "the puzzle did not load");
		// Starting from the popup records level 1 as the last visited level, which the title's
		// play button uses.
		Assert.Equal(1, UserStatusManager.Instance.GetLastVisitedLevel());

		// Returns to the map, since the puzzle scene has no map object, and then resets the lives
		// to the count before the test.
		OnMap();
		SetLives(lives);
	}

	[Fact]
	public void GemShopOpensAndClosesByItsButtons()
	{
		GameMenuMain map = OnMap();
		Tap(map.transform.Find("mapHud/topMenu/diamondButton"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIDiamondView>() != null, 5f), "the gem shop did not open");
		GameRun.Run(2f);
		UIDiamondView shop = Object.FindObjectOfType<UIDiamondView>();
		// Assert.Contains with a predicate needs at least one text named priceLabel whose text
		// begins with "$"; the other texts are not checked.
		Assert.Contains(shop.GetComponentsInChildren<Text>(), t => t.name == "priceLabel" && t.text.StartsWith("$"));

		Tap(shop.transform.Find("CloseButton"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIDiamondView>() == null, 5f), "the gem shop did not close");
	}

	/// <summary>
	/// Each InlineData row is its own test case: the map button to tap and the scene it must open.
	/// </summary>
	[Theory]
	[InlineData("kitchenButton", "GameMenuKitchen")]
	[InlineData("itemButton", "GameMenuItemViewer")]
	[InlineData("petButton", "GameMenuPet")]
	[InlineData("challengeButton", "GameMenuChallenge")]
	[InlineData("shopButton", "GameMenuShop")]
	[InlineData("chapterButton", "GameMenuChapter")]
	[InlineData("emailButton", "GameMenuMail")]
	public void SideSceneOpensFromTheMapAndItsBackButtonReturns(string button, string scene)
	{
		GameMenuMain map = OnMap();
		OpenSideScene(map, button, scene);

		// The back button is searched on root objects only. Single fails if no root has one or if
		// two roots do, so a leftover scene would show up here.
		BackToMap(Object.FindObjectsOfType<Transform>().Single(t => t.parent == null && t.Find("BackButton") != null).Find("BackButton"));
	}

	/// <summary>
	/// Gives at least two of item 401, opens the inventory and checks the listing, the detail and
	/// that using the item spends one.
	/// </summary>
	[Fact]
	public void InventoryListsTheGoodsAndAnItemTappedShowsItsDetailWhereUsingItSpendsOne()
	{
		GameMenuMain map = OnMap();
		// Adding two first makes sure there is an item 401 cell to tap and one left over after
		// use.
		UserItemManager.Instance.AddItem(401, 2);
		int hammers = UserItemManager.Instance.GetCount(401);
		OpenSideScene(map, "itemButton", "GameMenuItemViewer");

		GameItemMain inventory = Object.FindObjectOfType<GameItemMain>();
		UIItem[] listed = inventory.GetComponentsInChildren<UIItem>();
		// Gems are a currency here, not a good, so no inventory cell may carry the gem id.
		Assert.DoesNotContain(listed, i => i.Id == UserItemManager.diamondId);
		UIItem hammer = listed.Single(i => i.Id == 401);
		// The cell's bottom text is the owned count, for example "5" for five.
		Assert.Equal(hammers.ToString(), hammer.BottomInfo.GetComponent<Text>().text);

		Tap(hammer.transform);
		Assert.True(inventory.detailView.gameObject.activeSelf);
		// The detail's name text shows the item's Desc field, not a separate name.
		Assert.Equal(GameItemManager.Instance.GetItem(401).Desc, inventory.detailView.itemName.GetComponent<Text>().text);
		Tap(inventory.detailView.confirmBtn.transform);
		// Confirming spends exactly one and hides the detail within the same tap.
		Assert.Equal(hammers - 1, UserItemManager.Instance.GetCount(401));
		Assert.False(inventory.detailView.gameObject.activeSelf);

		BackToMap(inventory.transform.Find("BackButton"));
	}

	/// <summary>
	/// Opens the quest board, fails a submit with no food, succeeds once the food is given, and
	/// gives up the next quest, which must then wait.
	/// </summary>
	[Fact]
	public void QuestBoardListsItsQuestsAndASubmittedOneSpendsItsFoodForItsBonusWhileAGivenUpOneWaits()
	{
		GameMenuMain map = OnMap();
		// The quests open past level 3.
		int cleared = UserStatusManager.Instance.GetClearedLevel();
		// Cleared level 4 or more is needed only to open the scene. The finally block restores it
		// straight after, and the board stays open.
		UserStatusManager.Instance.SetClearedLevel(System.Math.Max(cleared, 4));
		try
		{
			OpenSideScene(map, "questButton", "GameMenuQuest");
		}
		finally
		{
			UserStatusManager.Instance.SetClearedLevel(cleared);
		}
		GameQuestMain board = GameQuestMain.Instance;
		Transform grid = board.transform.Find("QuestGrid");
		// The grid holds one child per quest slot, MaxQuestCount in all.
		Assert.Equal(GameQuestMain.MaxQuestCount, grid.childCount);
		// Every quest must ask for at least one food.
		Assert.All(board.Quests, q => Assert.NotEmpty(q.Source));

		Quest quest = board.Quests[0];
		Tap(grid.GetChild(0));
		// The detail panel is a sibling of the board under the same parent, not its child.
		Transform detail = board.transform.parent.Find("QuestDetail");
		Assert.Equal(quest.Bonus.ToString(), detail.Find("Coins").GetComponent<Text>().text);
		Assert.Equal(quest.Source.Count, detail.Find("Items").childCount);

		// Distinct stops an id listed twice from being emptied twice. All the quest's food is
		// removed, so the submit must fail.
		foreach (int id in quest.Source.Distinct())
			UserItemManager.Instance.TryRemoveItem(id, UserItemManager.Instance.GetCount(id));
		int gold = UserItemManager.Instance.GetCount(UserItemManager.goldId);
		Tap(detail.Find("Submit"));
		// A failed submit leaves the same quest object in slot 0.
		Assert.Same(quest, board.Quests[0]);

		// Adds each row's count, so repeated ids add up. For example, sources {3, 3, 7} with
		// counts {1, 2, 1} give 3 of item 3 and 1 of item 7.
		for (int i = 0; i < quest.Source.Count; i++)
			UserItemManager.Instance.AddItem(quest.Source[i], quest.SourceCount[i]);
		Tap(detail.Find("Submit"));
		// The test held exactly what the quest asks for, so a successful submit leaves none of any
		// source item.
		Assert.All(quest.Source, id => Assert.Equal(0, UserItemManager.Instance.GetCount(id)));
		// The gold check is "at least", so gold from anything besides the bonus does not fail it.
		Assert.True(UserItemManager.Instance.GetCount(UserItemManager.goldId) >= gold + quest.Bonus, "the bonus was not given");
		Assert.NotSame(quest, board.Quests[0]);

		GameRun.Run(0.5f);
		Quest next = board.Quests[0];
		// Giving up replaces slot 0 with a new quest. Half a game second later the slot's
		// hiddenPic shows that it waits.
		Tap(detail.Find("GiveUp"));
		Assert.NotSame(next, board.Quests[0]);
		GameRun.Run(0.5f);
		Assert.True(grid.GetChild(0).Find("hiddenPic").gameObject.activeSelf, "the quest after a give-up did not wait");

		BackToMap(board.transform.parent.Find("BackButton"));
	}

	/// <summary>
	/// Samples the quest reward for 10 gold many times without any scene, and checks that it is
	/// either the base 10 or 10 times the gold incident's multiplier.
	/// </summary>
	[Fact]
	public void QuestRewardsPayTheGoldIncidentTheBonusTimesItsMultiplier()
	{
		GameRun.Start();
		List<GameDataQuestIncident> incidents = GameQuestManager.Instance.QuestIncidentDic.Values.Cast<GameDataQuestIncident>().ToList();
		// Single throws unless exactly one incident has type 2, the incident whose multiplier the
		// asserts use.
		GameDataQuestIncident gold = incidents.Single(i => i.Type == 2);
		// Two rounds over every incident's cells hold one whole round, in which the gold incident pays.
		List<int> paid = Enumerable.Range(0, 2 * incidents.Max(i => i.ListNum) * incidents.Count)
			.Select(_ => GameQuestManager.Instance.GetQuestRewards(10)[0]).ToList();
		// With GoldMult 3, for example, every draw must be 10 or 30 and at least one must be 30. A
		// multiplier of 1 would make both checks trivial.
		Assert.All(paid, g => Assert.Contains(g, new[] { 10, 10 * gold.GoldMult }));
		Assert.Contains(10 * gold.GoldMult, paid);
	}

	/// <summary>
	/// Opens the kitchen's room view, gives exactly the love that the next room's lock shows, taps
	/// the lock, and checks the unlock index and the love spent.
	/// </summary>
	[Fact]
	public void KitchensNextRoomIsUnlockedForTheLoveItsLockShows()
	{
		GameMenuMain map = OnMap();
		OpenSideScene(map, "kitchenButton", "GameMenuKitchen");
		Transform kitchen = GameKitchenMain.Instance.transform;
		Tap(kitchen.Find("KitchenViewButton"));
		GameRun.Run(0.5f);
		int unlocked = UserStatusManager.Instance.GetKitchenUnlockIndex();
		// Rooms are indexed from 0 and the saved index is the last unlocked room. With index 0,
		// the lock read is on child 1.
		Transform locking = kitchen.Find("KitchenView/Kitchen/RoomGrid").GetChild(unlocked + 1).Find("locking");
		// The lock label reads "X " and then the cost; the prefix is cut off before parsing, so "X
		// 30" gives 30. Any other format makes int.Parse throw.
		int cost = int.Parse(locking.GetComponentInChildren<Text>().text.Substring("X ".Length));
		UserItemManager.Instance.AddItem(UserItemManager.loveId, cost);
		// Love is read after the cost is added, so the spend assert holds whatever love the player
		// had before.
		int love = UserItemManager.Instance.GetCount(UserItemManager.loveId);
		try
		{
			Tap(locking);
			Assert.Equal(unlocked + 1, UserStatusManager.Instance.GetKitchenUnlockIndex());
			Assert.Equal(love - cost, UserItemManager.Instance.GetCount(UserItemManager.loveId));
		}
		finally
		{
			// Only the unlock index goes back; the love spent stays spent.
			UserStatusManager.Instance.SetKitchenUnlockIndex(unlocked);
		}
		BackToMap(kitchen.Find("BackButton"));
	}

	/// <summary>
	/// Opens the first room's recipe list, picks recipe 201 with its flour in hand, and checks from
	/// a new read of the save that the room cooks it.
	/// </summary>
	[Fact]
	public void KitchenRecipeChosenForARoomCooksWithItsFlour()
	{
		GameMenuMain map = OnMap();
		OpenSideScene(map, "kitchenButton", "GameMenuKitchen");
		Transform kitchen = GameKitchenMain.Instance.transform;
		Tap(kitchen.Find("KitchenViewButton"));
		GameRun.Run(0.5f);
		Tap(kitchen.Find("KitchenView/Kitchen/RoomGrid").GetChild(0));
		GameRun.Run(0.5f);
		Assert.True(kitchen.Find("RecipeListUI").gameObject.activeSelf, "no recipe list for the room");

		GameDataFoodRecipe cake = GameFoodManager.Instance.GetRecipe(201);
		// Giving exactly the recipe's source count makes sure the pick can be paid, whatever flour
		// the player had.
		UserItemManager.Instance.AddItem(cake.Source.Id, cake.Source.Count);
		int flour = UserItemManager.Instance.GetCount(cake.Source.Id);
		try
		{
			// The cell is matched by reference to the same recipe object from the manager. Single
			// fails on zero or on duplicate cells.
			Tap(kitchen.GetComponentsInChildren<UIRecipeItem>().Single(r => r.Recipe == cake).transform.Find("TargetItem"));
			Assert.Equal(flour - cake.Source.Count, UserItemManager.Instance.GetCount(cake.Source.Id));
			// A new UserKitchen is built from the current user, so the asserts see what the tap
			// wrote to the save, not what the scene holds.
			UserKitchen saved = new UserKitchen(UserStatusManager.Instance.GetCurrentUser());
			Assert.Equal(201, saved.GetRicipeIds()[0]);
			// A begin tick above DateTime.MinValue (0 ticks) shows that room 0 started cooking.
			Assert.True(saved.GetCookingBegin(0) > System.DateTime.MinValue.Ticks, "the first room did not start cooking");
		}
		finally
		{
			// Deleting the kitchen save drops the recipe and the cooking time, so later tests find
			// the kitchen unused.
			ES2.Delete(UserKitchen.SaveName);
		}
		BackToMap(kitchen.Find("BackButton"));
	}

	/// <summary>
	/// Buys two of shop row 0 by tapping the row, the add button and the confirm button, then
	/// checks that nothing is bought without coins.
	/// </summary>
	[Fact]
	public void SideShopSellsAPickedCountOfARowWithinItsLimit()
	{
		GameMenuMain map = OnMap();
		OpenSideScene(map, "shopButton", "GameMenuShop");
		Transform shop = GameShopMain.Instance.transform;
		GameDataShop hammers = GameShopManager.Instance.GetShopItem(0);
		UserItemManager items = UserItemManager.Instance;
		// Enough coins for two are added first, so the buy is affordable whatever the balance was.
		items.AddItem(hammers.CostId, hammers.CostCount * 2);
		int coins = items.GetCount(hammers.CostId), owned = items.GetCount(hammers.Item_Id[0]);
		try
		{
			// The row is matched by reference to the shop data object that the manager returned.
			UIShopItem row = shop.Find("GiftsView/Grid").GetComponentsInChildren<UIShopItem>().Single(r => r.shopData == hammers);
			Tap(row.transform);
			Tap(shop.Find("CollectView/AddButton"));
			Tap(shop.Find("CollectView/ConfirmButton"));
			// One tap of AddButton takes the count to two, so twice the cost leaves and twice the
			// row's item count arrives.
			Assert.Equal(coins - hammers.CostCount * 2, items.GetCount(hammers.CostId));
			Assert.Equal(owned + hammers.Item_count[0] * 2, items.GetCount(hammers.Item_Id[0]));
			Assert.Equal(hammers.Limite - 2, row.GetLeftLimite());
			// The saved shop record counts both units against the row's limit.
			Assert.Equal(2, new UserShop(UserStatusManager.Instance.GetCurrentUser()).GetUserShopItemNumber(hammers.Id));

			// Short of coins, nothing is bought.
			items.TryRemoveItem(hammers.CostId, items.GetCount(hammers.CostId));
			// With no coins, confirming changes neither the items nor the row's remaining limit.
			Tap(row.transform);
			Tap(shop.Find("CollectView/ConfirmButton"));
			Assert.Equal(owned + hammers.Item_count[0] * 2, items.GetCount(hammers.Item_Id[0]));
			Assert.Equal(hammers.Limite - 2, row.GetLeftLimite());
		}
		finally
		{
			ES2.Delete(UserShop.SaveName);
			// Removes what the test bought beyond the saved count, then tops coins up to the
			// starting balance. For example, a balance of 100 with cost 50 gives coins 200; after
			// the test there are 0, and 200 − 100 − 0 = 100 is added back.
			items.TryRemoveItem(hammers.Item_Id[0], items.GetCount(hammers.Item_Id[0]) - owned);
			items.AddItem(hammers.CostId, coins - hammers.CostCount * 2 - items.GetCount(hammers.CostId));
		}
		BackToMap(shop.Find("BackButton"));
	}

	/// <summary>
	/// Opens the right column by its tabs, asks a friend for lives through its picker, and closes
	/// the column by its shield.
	/// </summary>
	[Fact]
	public void RightColumnTabsSlideInAndTheFriendsTabAsksAFriendForLives()
	{
		GameMenuMain map = OnMap();
		Transform column = Object.FindObjectOfType<UIRightColume>().transform;
		string[] views = { "FriendMails", "SystemMails", "MapIndex", "Setting" };
		Tap(column.Find("Tabs/SystemTab"));
		// The shield shows only while the column is slid in; tapping it later closes the column.
		Assert.True(column.Find("Shield").gameObject.activeSelf, "the column did not slide in");
		Assert.Equal(new[] { "SystemMails" }, views.Where(v => column.Find(v).gameObject.activeSelf));
		Tap(column.Find("Tabs/FriendTab"));
		Assert.Equal(new[] { "FriendMails" }, views.Where(v => column.Find(v).gameObject.activeSelf));

		// FriendIDs is the saved list itself, changed in place, so the added id gives the picker a
		// row to check and must be removed in the finally block.
		List<string> friends = UserSocialManager.Instance.SocialSave.FriendIDs;
		friends.Add("friend-udid-1");
		try
		{
			Tap(column.Find("FriendMails/RequestStaminaButton"));
			Tap(column.Find("RequestStamina/Grid").GetChild(0));
			// checkPic shows on the row once its friend is picked.
			Assert.True(column.Find("RequestStamina/Grid").GetChild(0).Find("checkPic").gameObject.activeSelf, "the friend was not picked");
			// The game keeps the request command switched off (NetworkHost.IsNeedCallingCmd): sending only closes the picker.
			Tap(column.Find("RequestStamina/SendButton"));
			Assert.False(column.Find("RequestStamina").gameObject.activeSelf);
		}
		finally
		{
			friends.Remove("friend-udid-1");
		}

		// After the shield tap and a game second, no column view may be active and the friend
		// tab's toggle must be off.
		Tap(column.Find("Shield"));
		GameRun.Run(1f);
		Assert.DoesNotContain(views, v => column.Find(v).gameObject.activeSelf);
		Assert.False(column.Find("Tabs/FriendTab").GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void FriendButtonOffersTheSignInOrOnceSignedInTheFriendsToInvite()
	{
		GameMenuMain map = OnMap();
		// The services tests keep the player signed in while they run; alone, this one starts signed out.
		bool signedIn = Facebook.Unity.FB.IsLoggedIn;
		Tap(map.transform.Find("mapHud/friendButton"));
		// Signed in, the friend button opens the friend view in its invite mode; the branch checks
		// that and returns.
		if (signedIn)
		{
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFriendHelpView>() != null, 5f), "no friends to invite");
			GameRun.Run(1f);
			UIFriendHelpView invite = Object.FindObjectOfType<UIFriendHelpView>();
			Assert.True(invite.topInvite.activeSelf, "the view is not in its invite mode");
			Tap(invite.transform.Find("CloseButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFriendHelpView>() == null, 5f), "the invite view stayed");
			return;
		}
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFacebookTriggerView>() != null, 5f), "no sign-in offer");
		GameRun.Run(1f);
		UIFacebookTriggerView offer = Object.FindObjectOfType<UIFacebookTriggerView>();
		// The offer shows the reward as "+" followed by value 50; a value of 10 would read "+10".
		Assert.Equal("+" + GameValueManager.Instance.GetValue(50).Value, offer.earning.text);
		Tap(offer.transform.Find("CloseButton"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFacebookTriggerView>() == null, 5f), "the offer stayed");
	}

	/// <summary>
	/// Earns enough stars for the next star reward, claims it from the chapter scene, and checks
	/// that the reward id and item count moved, then restores the stars and progress.
	/// </summary>
	[Fact]
	public void ChapterGivesTheNextStarRewardOnceItsStarsAreEarned()
	{
		GameMenuMain map = OnMap();
		UserStatusManager status = UserStatusManager.Instance;
		List<int> stars = UserDataManager.Instance.LevelDataSave.GetLevelStarNums();
		// The star list is the saved list itself, so a copy is kept for the restore.
		List<int> starsBefore = new List<int>(stars);
		int cleared = status.GetClearedLevel(), gained = status.GetGainedStarReward();
		// Rewards are claimed in order, so the next one has the id after the last one gained.
		GameDataStarReward reward = GameLevelManager.Instance.GetStarRewardData(gained + 1);
		int gems = UserItemManager.Instance.GetCount(reward.RewardsId[0]);
		status.SetClearedLevel(System.Math.Max(cleared, reward.StarNum));
		// Three stars each on levels 1 to StarNum/3; with StarNum 30 that is levels 1 to 10 and 30
		// stars.
		for (int level = 1; level <= reward.StarNum / 3; level++)
			UserDataManager.Instance.LevelDataSave.SetLevelStarNum(level, 3);
		try
		{
			OpenSideScene(map, "chapterButton", "GameMenuChapter");
			Transform chapter = GameChapterMain.Instance.transform;
			// The stars counted over all levels, so stars earned before the test show in the label
			// too.
			int earned = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
			// The chapter label reads the earned stars over the reward's star count, for example
			// "30/30".
			Assert.Equal(earned + "/" + reward.StarNum, chapter.Find("mainStarNum").GetComponent<Text>().text);
			Tap(chapter.Find("StarsRewardButton"));
			Tap(chapter.Find("popupPanel/confirmBtn"));
			Assert.Equal(reward.Id, status.GetGainedStarReward());
			Assert.Equal(gems + reward.RewardsCount[0], UserItemManager.Instance.GetCount(reward.RewardsId[0]));
			BackToMap(chapter.Find("BackButton"));
		}
		finally
		{
			status.SetClearedLevel(cleared);
			status.SetGainedStarReward(gained);
			// Clear and AddRange refill the saved list in place, and Save writes it, so the game
			// keeps using the same list object.
			stars.Clear();
			stars.AddRange(starsBefore);
			UserDataManager.Instance.LevelDataSave.Save();
		}
	}

	/// <summary>
	/// Opens the cheat panel from the map, checks that its in-level buttons are off there, and uses
	/// its add-items and change-level buttons.
	/// </summary>
	[Fact]
	public void CheatPanelOpensFromTheMapAndAddsItems()
	{
		GameMenuMain map = OnMap();
		Tap(map.transform.Find("CheatButton"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<CheatPanelMain>() != null, 5f), "the cheat panel did not open");
		Transform panel = Object.FindObjectOfType<CheatPanelMain>().transform;
		Tap(panel.Find("ShowButton"));
		// Not on a level, the panel's playing buttons must not be interactable.
		Assert.False(panel.Find("Panel/Playing/AddStepsButton").GetComponent<Button>().interactable, "the level's buttons answer on the map");
		int gold = UserItemManager.Instance.GetCount(UserItemManager.goldId);
		int cleared = UserStatusManager.Instance.GetClearedLevel();

		Tap(panel.Find("Panel/AddItemButton"));
		// The add button adds exactly 5000 gold, and the next line takes it away again.
		Assert.Equal(gold + 5000, UserItemManager.Instance.GetCount(UserItemManager.goldId));
		UserItemManager.Instance.TryRemoveItem(UserItemManager.goldId, 5000);
		panel.Find("Panel/LevelInput").GetComponent<InputField>().text = "8";
		Tap(panel.Find("Panel/ChangeLevelButton"));
		// The input is a level to play, so typing 8 leaves 7 cleared.
		Assert.Equal(7, UserStatusManager.Instance.GetClearedLevel());
		UserStatusManager.Instance.SetClearedLevel(cleared);
		Tap(panel.Find("CloseButton"));
		Assert.False(panel.gameObject.activeSelf);
	}

	/// <summary>
	/// Leaves level 1 five days after the last play. The title must give the welcome-back package
	/// and its unlimited-lives view, then the daily spin, and unlock play only after the wheel.
	/// </summary>
	[Fact]
	public void ReturningPlayerGetsTheWelcomeBackPackageThenTheDailySpinOnTheTitle()
	{
		GameMain game = Board.StartLevel(1);
		UserStatusManager status = UserStatusManager.Instance;
		// UnbiasedTime gives the game's own now; setting the last play 5 days back makes the
		// player count as returning.
		status.SetLastPlayTick(UnbiasedTime.Instance.Now().AddDays(-5).Ticks);
		// The accumulated login goes at least one day past the last daily bonus day and to no less
		// than 2, so a spin is due. With a last bonus day of 6, it becomes 7.
		status.SetAccumulateLogin(System.Math.Max(2, status.GetLastDailyBonusDays() + 1));
		int coins = UserItemManager.Instance.GetCount(1);
		// The package's first entry is the coin amount that the coin assert expects.
		List<int> package = GameArrayManager.Instance.GetWelcomeBackReward(6);

		// Leaving the level by the pause view's quit and its confirmation goes back to the title.
		Tap(game.transform.Find("puzzleHub/pauseButton"));
		GameRun.Run(1f);
		Tap(game.transform.Find("PauseView/Mask/Quit"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UISettingView>() != null, 5f), "no leave confirmation");
		GameRun.Run(1f);
		Tap(Object.FindObjectOfType<UISettingView>().transform.Find("QuitGroup/Button"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIWelcomebackView>() != null, 20f), "no welcome-back package");
		// The coins arrive by the time the view appears, before any tap on it.
		Assert.Equal(coins + package[0], UserItemManager.Instance.GetCount(1));
		GameRun.Run(1f);
		Tap(Object.FindObjectOfType<UIWelcomebackView>().transform.Find("CloseButton"));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIUnlimitedView>() != null, 5f), "no unlimited-lives view for the package's hours");
		GameRun.Run(1f);
		Tap(Object.FindObjectOfType<UIUnlimitedView>().transform.Find("CloseButton"));

		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UISpinGame>() != null, 10f), "no daily spin after the package");
		UISpinGame spin = Object.FindObjectOfType<UISpinGame>();
		GameInitLoading title = Object.FindObjectOfType<GameInitLoading>();
		// While the wheel shows, the play button stays disabled.
		Assert.False(title.transform.Find("JumpToNextScene1").GetComponent<Button>().enabled);
		Tap(spin.transform.Find("spinButton"));
		// The quit button appears only once the wheel has stopped.
		Assert.True(GameRun.RunUntil(() => spin.transform.Find("quitButton").gameObject.activeSelf, 10f), "the wheel did not stop");
		Tap(spin.transform.Find("quitButton"));
		Assert.True(GameRun.RunUntil(() => title.transform.Find("JumpToNextScene1").GetComponent<Button>().enabled, 20f), "the play button stayed locked");
	}

	/// <summary>
	/// Leaves a purchase unverified and rating and like rewards pending, reloads the title, and
	/// checks that the receipt is checked and dropped and both rewards are paid.
	/// </summary>
	[Fact]
	public void TitleChecksAReceiptLeftUnverifiedDroppingARefusedOneAndThenGivesTheRatingAndLikeRewardsLeft()
	{
		// Away from the map, which gives the rating reward itself.
		Board.StartLevel(1);
		UserStatusManager status = UserStatusManager.Instance;
		UserSocial social = UserSocialManager.Instance.SocialSave;
		// The last session was left before its purchase was verified, and for the store's and the page's prompts,
		// which record their rewards first.
		GameDataDiamond.DiamondInformation pack = ((GameDataDiamond)(object)GameDiamondManager.Instance.DiamondProductDic[0]).diamondInformation;
		// The receipt is stored as purchased but not yet verified, keyed by its order id, with
		// signature and original data fields.
		social.VerityIAPDic["GPA.0000-0002"] = new IAPData("GPA.0000-0002", pack.PurchaseId, IAPData.IAPState.FinishPurchase, -1,
			new Dictionary<string, string> { { "signature", "c2lnbmF0dXJl" }, { "originalJson", "{}" } });
		// 100 for the rating and 50 for the like, which the gem assert later adds up to 150.
		status.SetRatingReward(100);
		status.SetFBLikeReward(50);
		// No daily spin in the same step.
		status.SetLastDailyBonusDays(status.GetAccumulateLogin());
		int gems = UserItemManager.Instance.GetCount(UserItemManager.diamondId);

		UILoadLevelManager.LoadLoading();
		// WaitFor paces frames by the wall clock because the receipt check goes to the local
		// server. An empty dictionary means the receipt was handled.
		Assert.True(GameRun.WaitFor(() => social.VerityIAPDic.Count == 0), "the receipt was not checked");
		// The like reward is paid after the receipt, so its reset to 0 shows the title moved past
		// the refused receipt.
		Assert.True(GameRun.WaitFor(() => status.GetFBLikeReward() == 0, 5f), "the title stopped at the refused receipt");
		Assert.Equal(gems + 150, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		// The rating reward is also paid and reset.
		Assert.Equal(0, status.GetRatingReward());
	}

	/// <summary>
	/// Sets up the free-claw reminder, follows it to the claw machine, makes the first draw, and
	/// opens the chest, which must give the tutorial's pet.
	/// </summary>
	[Fact]
	public void FreeClawReminderOpensTheClawMachineWhoseFirstDrawGivesAPetShownFromItsChest()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		// Cleared up to at least value 70 and with the popup flag at 0, the map shows the
		// free-claw reminder.
		status.SetClearedLevel(System.Math.Max(cleared, GameValueManager.Instance.GetValue(70).Value));
		status.SetClawMachinePopup(0);
		try
		{
			UILoadLevelManager.LoadMainMenu();
			GameMenuMain map = OnMap();
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIConfirmation>() != null, 5f), "no free-claw reminder");
			Tap(Object.FindObjectOfType<UIConfirmation>().YesButton.transform);
			Assert.True(GameRun.RunUntil(() => map.LottoryView.gameObject.activeInHierarchy, 5f), "the claw machine did not open");
			GameRun.Run(1.5f);

			// The first draw is the tutorial's: free, the first prize, a pet.
			GameDataLottory prize = GameLottoryManager.Instance.LottoryDic[0] as GameDataLottory;
			// The pet's skin id is the Value of the prize's first reward item; the last assert
			// checks that it became available.
			int skin = GameItemManager.Instance.GetItem(prize.RewardContent[0]).Value;
			Tap(map.LottoryView.PaidButton.transform);
			// Right after the tap, the unfinished reward id is prize 0, and the machine closes
			// before the chest shows.
			Assert.Equal(0, status.GetUnfinishedClawRewardId());
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIChestAnimation>() != null, 10f), "no chest after the claw");
			Assert.False(map.LottoryView.gameObject.activeInHierarchy);
			Tap(Object.FindObjectOfType<UIChestAnimation>().transform);
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UISkinCollectionView>() != null, 5f), "the chest showed no pet");
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UISkinCollectionView>().okButton.transform);
			// The id goes back to -1 only once the pet view's OK has finished the prize.
			Assert.True(GameRun.RunUntil(() => status.GetUnfinishedClawRewardId() == -1, 10f), "the prize stayed unfinished");
			Assert.True(GameSkillManager.Instance.AllyAvailable(skin), "the pet was not given");
		}
		finally
		{
			status.SetClearedLevel(cleared);
		}
	}

	/// <summary>
	/// Runs the claw machine's tutorial, tries a paid draw with 10 gems, which must open the gem
	/// shop, and then draws with 100 gems.
	/// </summary>
	[Fact]
	public void ClawMachinesPaidDrawAfterItsTutorialTakesItsPriceAndWithTooFewGemsOpensTheGemShop()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		// Tutorial slot 53 is saved and set to -1 so that the tutorial runs; the assert then waits
		// for it to read 1.
		long tutorial = status.GetTutorials()[53];
		int gems = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
		status.SetClearedLevel(System.Math.Max(cleared, GameValueManager.Instance.GetValue(70).Value));
		status.SetClawMachinePopup(1);
		status.GetTutorials()[53] = -1;
		try
		{
			GameMenuMain map = ReloadMap();
			Tap(map.transform.Find("mapHud/ClawMachine"));
			Assert.True(GameRun.RunUntil(() => status.GetTutorials()[53] == 1, 5f), "the claw machine's tutorial did not run");
			Tap(map.LottoryView.transform.Find("CloseButton"));
			Assert.True(GameRun.RunUntil(() => !map.LottoryView.gameObject.activeInHierarchy, 5f), "the claw machine did not close");
			GameRun.Run(1f);
			Assert.True(GameRun.RunUntil(() => !map.bLockScreen, 15f), "the map stayed locked");

			// Empties the gems and gives exactly 10, too few for a paid draw.
			UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
			UserItemManager.Instance.AddItem(UserItemManager.diamondId, 10);
			Tap(map.transform.Find("mapHud/ClawMachine"));
			Assert.True(GameRun.RunUntil(() => map.LottoryView.PaidButton.activeInHierarchy && map.LottoryView.PaidButton.GetComponent<Button>().enabled, 5f), "the claw machine did not open");
			Tap(map.LottoryView.PaidButton.transform);
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIDiamondView>() != null, 5f), "too few gems opened no gem shop");
			// The gem count is checked both when the shop opens and after it closes, so no charge
			// happened on either side.
			Assert.Equal(10, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
			GameRun.Run(2f);
			Tap(Object.FindObjectOfType<UIDiamondView>().transform.Find("CloseButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIDiamondView>() == null, 5f), "the gem shop did not close");
			Assert.Equal(10, UserItemManager.Instance.GetCount(UserItemManager.diamondId));

			// 10 + 90 = 100 gems, enough for the paid draw.
			UserItemManager.Instance.AddItem(UserItemManager.diamondId, 90);
			Tap(map.LottoryView.PaidButton.transform);
			Assert.NotEqual(-1, status.GetUnfinishedClawRewardId());
			// The prize may itself hold gems.
			GameDataLottory prize = GameLottoryManager.Instance.LottoryDic[status.GetUnfinishedClawRewardId()] as GameDataLottory;
			// Sums every gem entry of the drawn prize. A prize holding no gems gives 0.
			int won = Enumerable.Range(0, prize.RewardContent.Count).Where(i => prize.RewardContent[i] == UserItemManager.diamondId).Sum(i => prize.RewardNumber[i]);
			// For example, a price of 30 and no gem prize leave 100 − 30 + 0 = 70.
			Assert.Equal(100 - GameValueManager.Instance.GetValue(65).Value + won, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		}
		finally
		{
			// Restores the cleared level, the tutorial slot and the unfinished prize, and sets
			// gems back to the saved count. The map is reloaded so later tests meet the restored
			// state.
			status.SetClearedLevel(cleared);
			status.GetTutorials()[53] = tutorial;
			status.SetUnfinishedClawRewardId(-1);
			UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
			UserItemManager.Instance.AddItem(UserItemManager.diamondId, gems);
			ReloadMap();
		}
	}

	/// <summary>
	/// With the tutorial done and no free draws used, the claw machine offers a free draw, which
	/// plays an ad and then draws a prize.
	/// </summary>
	[Fact]
	public void ClawMachinesFreeDrawPlaysItsAdAndThenDrawsAPrize()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		long tutorial = status.GetTutorials()[53];
		status.SetClearedLevel(System.Math.Max(cleared, GameValueManager.Instance.GetValue(70).Value));
		status.SetClawMachinePopup(1);
		status.GetTutorials()[53] = 1;
		// A free count of 0 and ticks of 0 make the free draw available.
		status.SetFreeClawCount(0);
		status.SetClawMachineTicks(0);
		try
		{
			GameMenuMain map = ReloadMap();
			Tap(map.transform.Find("mapHud/ClawMachine"));
			Assert.True(GameRun.RunUntil(() => map.LottoryView.FreeButton.activeInHierarchy && map.LottoryView.FreeButton.GetComponent<Button>().enabled, 5f), "no free draw offered");
			Tap(map.LottoryView.FreeButton.transform);
			// The free count rises when the button is tapped, before the draw.
			Assert.Equal(1, status.GetFreeClawCount());
			// The draw follows the ad over later frames, so its prize id is polled for up to 10
			// game seconds.
			Assert.True(GameRun.RunUntil(() => status.GetUnfinishedClawRewardId() != -1, 10f), "the ad's free draw drew nothing");
		}
		finally
		{
			status.SetClearedLevel(cleared);
			status.GetTutorials()[53] = tutorial;
			status.SetUnfinishedClawRewardId(-1);
			ReloadMap();
		}
	}

	/// <summary>
	/// Brings the login-days achievement to its next level, claims it from the map, and checks the
	/// level, the gems and the reward popup.
	/// </summary>
	[Fact]
	public void FinishedAchievementIsClaimedFromTheMapForItsGemsAndMovesOnALevel()
	{
		GameMenuMain map = OnMap();
		UserStatusManager status = UserStatusManager.Instance;
		// Key 5 is used both for the achievement data and for the saved achievement levels.
		const int loginDays = 5;
		GameDataAchievement login = GameAchievementManager.Instance.AchievementDic[loginDays] as GameDataAchievement;
		int level = status.GetAchievements()[loginDays];
		int days = status.GetAccumulateLogin();
		// The login count is set to the next level's threshold. From level 0, that is
		// StarLevel[1].
		status.SetAccumulateLogin(login.Achievement.StarLevel[level + 1]);
		int gems = UserItemManager.Instance.GetCount(1);
		try
		{
			Tap(map.transform.Find("mapHud/achievementButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIAchievement>() != null, 5f), "the achievements did not open");
			GameRun.Run(1.5f);
			// The cell is matched by its localized name text; Single fails on duplicates.
			UIAchievementCell cell = Object.FindObjectsOfType<UIAchievementCell>().Single(c => c.Name.text == I2.Loc.ScriptLocalization.Get(login.Achievement.Name));
			Tap(cell.transform.Find("clear"));

			Assert.Equal(level + 1, status.GetAchievements()[loginDays]);
			Assert.Equal(gems + login.Achievement.DiamondLevel[level + 1], UserItemManager.Instance.GetCount(1));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UICommonPopup>() != null, 5f), "no reward popup");
			GameRun.Run(1f);
			UICommonPopup popup = Object.FindObjectOfType<UICommonPopup>();
			// Only the popup's active reward counts are read: exactly one, "x" followed by the
			// gems, for example "x20".
			Assert.Equal(new[] { "x" + login.Achievement.DiamondLevel[level + 1] }, popup.rewardCounts.Where(c => c.gameObject.activeInHierarchy).Select(c => c.text));
			Tap(popup.OkButton.transform);
		}
		finally
		{
			// Only the login days go back; the achievement level and the gems stay claimed.
			status.SetAccumulateLogin(days);
		}
	}

	/// <summary>
	/// Opens the skin view past the tutor planet with plenty of skin coins, claims the first
	/// claimable pet, and checks that it is owned, chosen and shown from a chest.
	/// </summary>
	[Fact]
	public void PetBoughtWithSkinCoinsInTheSkinViewIsOwnedAndChosen()
	{
		GameRun.Start();
		// The skin button opens past the tutor planet's levels; the free claw and the starter pack offers are taken already.
		int cleared = UserStatusManager.Instance.GetClearedLevel();
		int visited = UserStatusManager.Instance.GetLastVisitedLevel();
		// The skin button opens once the cleared level is past the tutor planet's count.
		UserStatusManager.Instance.SetClearedLevel(System.Math.Max(cleared, GameLevelManager.Instance.GetTutorLevelCount() + 1));
		UserStatusManager.Instance.SetClawMachinePopup(1);
		UserStatusManager.Instance.SetStarterPackPopupStatus(1);
		GameMenuMain map = ReloadMap();
		UserItemManager items = UserItemManager.Instance;
		long chosen = UserStatusManager.Instance.GetLastUsedCharId();
		// Item 5 is the skin-coin currency used below; 100000 is far more than any price.
		items.AddItem(5, 100000);
		int coins = items.GetCount(5);
		int owned = GameSkillManager.Instance.GetTotalAvailableAllies();
		try
		{
			Tap(map.transform.Find("mapHud/skinButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UISkinChooseView>() != null, 5f), "the skin view did not open");
			GameRun.Run(1.5f);
			// First picks the first cell whose claim group is visible, that is, a pet not yet
			// owned.
			UISkinChooseCell cell = Object.FindObjectsOfType<UISkinChooseCell>().First(c => c.transform.Find("ClaimGroup").gameObject.activeInHierarchy);
			Tap(cell.transform.Find("ClaimGroup/ClaimButton"));

			Assert.True(items.GetCount(5) < coins, "no skin coins spent");
			Assert.Equal(owned + 1, GameSkillManager.Instance.GetTotalAvailableAllies());
			// Claiming switches the chosen pet, so the id must differ from the one before the test
			// and name an available ally.
			Assert.NotEqual(chosen, UserStatusManager.Instance.GetLastUsedCharId());
			Assert.True(GameSkillManager.Instance.AllyAvailable((int)UserStatusManager.Instance.GetLastUsedCharId()), "the bought pet is not the chosen one");
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIChestAnimation>() != null, 5f), "no chest for the new pet");
		}
		finally
		{
			// Removes down to the starting balance: coins − 100000. With a balance of 40, coins is
			// 100040, and after spending 300 the test removes 99700 − 40 = 99660.
			items.TryRemoveItem(5, items.GetCount(5) - (coins - 100000));
			UserStatusManager.Instance.SetLastUsedCharId(chosen);
			UserStatusManager.Instance.SetClearedLevel(cleared);
			UserStatusManager.Instance.SetLastVisitedLevel(visited);
			ReloadMap();
		}
	}

	/// <summary>
	/// Signed in, reads the friends' requests, lists them as mails, confirms one, which answers and
	/// removes it, and confirms a sent life, which adds it to the lives.
	/// </summary>
	[Fact]
	public void MailFromTheMapListsAFriendsRequestAndConfirmingItAnswersAndRemovesIt()
	{
		GameMenuMain map = OnMap();
		// SignedIn is disposed at the end of the block, so the player is signed out again even
		// when an assert fails.
		using (new ServicesTests.SignedIn())
		{
			List<object> requests = UserSocialManager.Instance.SocialSave.RequestsList;
			NetworkHost.Instance.FacebookReadRequests();
			// Reading requests goes to the server, so the wall-clock WaitFor is used.
			Assert.True(GameRun.WaitFor(() => requests.Count > 0), "no requests read");
			// The sign-in reads them too; the list settles once both answers are in.
			GameRun.WaitFor(() => false, 1f);
			int count = requests.Count;

			Tap(map.transform.Find("mapHud/mailButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIMailView>() != null, 5f), "the mail did not open");
			GameRun.Run(1f);
			UIMailView view = Object.FindObjectOfType<UIMailView>();
			Assert.Equal(count, Object.FindObjectsOfType<UIMailItem>().Length);
			// Each mail's message names its sender.
			string[] senders = requests.Select(r => (string)((Dictionary<string, object>)((Dictionary<string, object>)r)["from"])["name"]).ToArray();
			Assert.All(Object.FindObjectsOfType<UIMailItem>(), m => Assert.Contains(senders, name => m.nameText.text.Contains(name)));

			object first = requests[0];
			Tap(view.grid.GetChild(0).Find("ConfirmButton"));
			// The confirmed request object leaves the saved list, and one mail fewer is shown.
			Assert.DoesNotContain(first, requests);
			Assert.Equal(count - 1, Object.FindObjectsOfType<UIMailItem>().Length);

			// A life that a friend sent (on the lives' object) goes into the lives when confirmed.
			int lives = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
			// With lives at 1, a confirmed life makes 2, which the wait below looks for.
			SetLives(1);
			UIMailItem life = Object.FindObjectsOfType<UIMailItem>().First(m => m.transform.Find("Request1").gameObject.activeSelf);
			Tap(life.transform.Find("ConfirmButton"));
			Assert.True(GameRun.WaitFor(() => UserItemManager.Instance.GetCount(UserItemManager.staminaId) == 2), "the life was not taken");
			SetLives(lives);
			Tap(view.transform.Find("CloseButton"));
		}
	}

	/// <summary>
	/// Sets the cleared level to comic 1's level with the comic unseen, loads the map, and checks
	/// that the comic plays, is marked seen, ends, and does not play on the next load.
	/// </summary>
	[Fact]
	public void StoryComicOfTheClearedLevelPlaysOnceOnTheMap()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		GameDataComic comic = GameComicManager.Instance.GetComicById(1);
		int cleared = status.GetClearedLevel();
		status.SetClearedLevel(comic.Level);
		// -1 marks comic 1 unseen; the assert below expects 1 once it plays.
		status.SetComic(comic.Id, -1);
		try
		{
			UILoadLevelManager.LoadMainMenu();
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIComic>() != null, 10f), "the comic did not play");
			Assert.Equal(1, status.GetComics()[comic.Id]);
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIComic>() == null, 10f), "the comic did not end");

			UILoadLevelManager.LoadMainMenu();
			// RunUntil returns false only after the full 5 game seconds without a comic, which is
			// what the test requires.
			Assert.False(GameRun.RunUntil(() => Object.FindObjectOfType<UIComic>() != null, 5f), "the comic played again");
		}
		finally
		{
			status.SetClearedLevel(cleared);
		}
	}

	/// <summary>
	/// Signed in with friends read and no lives, opens the refill view, asks for lives, and checks
	/// that every listed friend's id is added to the request list.
	/// </summary>
	[Fact]
	public void RefillLivesViewAsksTheCheckedFriendsForLives()
	{
		GameMenuMain map = OnMap();
		int lives = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
		long unlimited = UserStatusManager.Instance.GetUnlimitedStaminaTicks();
		List<string> askedBefore = new List<string>();
		using (new ServicesTests.SignedIn())
		{
			try
			{
				NetworkHost.Instance.SyncFacebookFriends();
				Assert.True(GameRun.WaitFor(() => UserSocialManager.Instance.SocialSave.CurrentFriendList.Count > 0), "no friends read");
				// The ids asked before are kept, both for the finally block and to skip them in
				// the compare.
				askedBefore.AddRange(UserSocialManager.Instance.SocialSave.RequestStaminaFacebookIds);
				UserStatusManager.Instance.SetUnlimitedStaminaTicks(0);
				SetLives(0);
				UserStatusManager.Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
				// 1.5 game seconds let the map show the empty lives before the button is tapped.
				GameRun.Run(1.5f);
				Tap(map.transform.Find("mapHud/StaminaButton"));
				Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIRestoreLifeView>() != null, 5f), "no refill-lives view");
				GameRun.Run(1f);
				Tap(Object.FindObjectOfType<UIRestoreLifeView>().transform.Find("AskLifeButton"));
				Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFriendHelpView>() != null, 5f), "no friends to ask");
				GameRun.Run(1f);
				UIFriendHelpView view = Object.FindObjectOfType<UIFriendHelpView>();
				List<UICurrentFriend> friends = view.GetComponentsInChildren<UICurrentFriend>().ToList();
				// The view lists one row per friend read.
				Assert.Equal(UserSocialManager.Instance.SocialSave.CurrentFriendList.Count, friends.Count);

				Tap(view.transform.Find("SendButton"));
				List<string> asked = UserSocialManager.Instance.SocialSave.RequestStaminaFacebookIds;
				// The new ids are appended after the old ones, so Skip leaves only this send's.
				// Both sides are sorted, so order does not matter.
				Assert.Equal(friends.Select(f => f.GetFriendFacebookID()).OrderBy(id => id), asked.Skip(askedBefore.Count).OrderBy(id => id));
			}
			finally
			{
				// The saved list is refilled in place with the ids from before the send.
				UserSocialManager.Instance.SocialSave.RequestStaminaFacebookIds.Clear();
				UserSocialManager.Instance.SocialSave.RequestStaminaFacebookIds.AddRange(askedBefore);
				SetLives(lives);
				UserStatusManager.Instance.SetUnlimitedStaminaTicks(unlimited);
			}
		}
	}

	/// <summary>
	/// Opens a gift link, checks that the server confirms the gift, reloads the title to get its
	/// items, and opens the same link again, which must be refused as already got.
	/// </summary>
	[Fact]
	public void GiftLinkIsRedeemedOnTheServerOnceAndItsItemsAreGivenOnTheTitle()
	{
		GameRun.Start();
		// The title's popups finish before the link arrives, so no popup of the old title is cut
		// off.
		TitleSettled();
		GiftUtility gifts = PelviRio.Singleton<GiftUtility>.Instance;
		int gems = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
		int hammers = UserItemManager.Instance.GetCount(401);

		// The platform hands the link that opened the app to BIUtility.
		PelviRio.Singleton<BIUtility>.Instance.OpenByUrl("fenberio://gift?type=promo&code=SPRING24");
		Assert.True(GameRun.WaitFor(() => gifts.status != GiftUtility.Status.Confirming), "the gift was not checked");
		// Leaving Confirming is not enough; the server must have answered HasGift.
		Assert.Equal(GiftUtility.Status.HasGift, gifts.status);

		ReloadTitle();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIRewardView>() != null, 20f), "the title showed no gift");
		// The gift gives 200 gems and 2 of item 401 when the title shows it.
		Assert.Equal(gems + 200, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		Assert.Equal(hammers + 2, UserItemManager.Instance.GetCount(401));
		GameRun.Run(1f);
		Tap(Object.FindObjectOfType<UIRewardView>().transform.Find("CloseButton"));

		PelviRio.Singleton<BIUtility>.Instance.OpenByUrl("fenberio://gift?type=promo&code=SPRING24");
		// The singleton is read again before the second wait.
		gifts = PelviRio.Singleton<GiftUtility>.Instance;
		Assert.True(GameRun.WaitFor(() => gifts.status != GiftUtility.Status.Confirming));
		// On the second attempt the server refuses the same code.
		Assert.Equal(GiftUtility.NoGiftType.AlreadyGot, gifts.noGiftType);
		// Takes back the gift's items.
		UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, 200);
		UserItemManager.Instance.TryRemoveItem(401, 2);
	}

	/// <summary>
	/// With the level reached and both once-per-run flags cleared, the title must offer the pack
	/// sale and then the sign-in prompt, and must offer neither on the next load.
	/// </summary>
	[Fact]
	public void TitleOffersThePackSaleOnceAndThenTheSignInPromptOnceTheLevelsAreReached()
	{
		GameRun.Start();
		TitleSettled();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		status.SetClearedLevel(System.Math.Max(cleared, ((GameDataArray)GameArrayManager.Instance.ArrayDic[4]).Value[0]));
		// Both flags are reset so that this run counts as not yet offered.
		UserStatusManager.bShowPackageSale = false;
		GameLevelManager.Instance.HaveSeenFBConnect = false;
		// Today's spin is taken, so the offers come first.
		status.SetLastDailyBonusDays(status.GetAccumulateLogin());
		long reward = status.GetFacebookReward();
		// A sign-in reward of 0 lets the prompt come; the saved value is restored in the finally
		// block.
		status.SetFacebookReward(0);
		try
		{
			GameInitLoading title = ReloadTitle();
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIPackSaleView>() != null, 20f), "no pack sale");
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UIPackSaleView>().transform.Find("CloseButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFBConnectView>() != null, 10f), "no sign-in prompt");
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UIFBConnectView>().transform.Find("CloseButton"));
			// The raised cleared level shows the second play button, so that is the one that must
			// unlock.
			Assert.True(GameRun.RunUntil(() => title.transform.Find("JumpToNextScene2").GetComponent<Button>().enabled, 10f), "the play button stayed locked");

			ReloadTitle();
			// RunUntil returns false only after 8 game seconds with neither view, which the test
			// requires.
			Assert.False(GameRun.RunUntil(() => Object.FindObjectOfType<UIPackSaleView>() != null || Object.FindObjectOfType<UIFBConnectView>() != null, 8f), "offered again in the same run");
		}
		finally
		{
			status.SetClearedLevel(cleared);
			status.SetFacebookReward(reward);
		}
	}

	/// <summary>
	/// Grants pet 1, chooses it in the level popup, starts the level, and checks that the level
	/// brings that pet as its ally.
	/// </summary>
	[Fact]
	public void PetChosenInTheLevelPopupComesIntoTheLevel()
	{
		OnMap();
		const int petId = 1;
		long chosen = UserStatusManager.Instance.GetLastUsedCharId();
		string prefab = GameLevelManager.Instance.PetPrefeb;
		GameSkillManager.Instance.GrantSkinForChar(petId);
		// The chosen pet is reset to 0, so picking pet 1 is a real change.
		UserStatusManager.Instance.SetLastUsedCharId(0);
		UserItemManager.Instance.AddItem(UserItemManager.staminaId, 1);
		try
		{
			UILoadLevelView popup = OpenLevel(1);
			Tap(popup.transform.Find("charButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UISkinChooseView>() != null, 5f), "the pets did not open");
			GameRun.Run(1f);
			UISkinChooseView pets = Object.FindObjectOfType<UISkinChooseView>();
			// The first card is pet 1.
			Tap(pets.GetComponentsInChildren<UISkinChooseCell>().OrderBy(c => c.transform.GetSiblingIndex()).First().transform);
			// Choosing a card sets the level manager's pet prefab straight away.
			Assert.Equal(GameSkillManager.Instance.GetCharPrefabNameById(petId), GameLevelManager.Instance.PetPrefeb);
			Tap(pets.transform.Find("closeButton"));
			GameRun.Run(1f);

			Tap(popup.transform.Find("startLevleBtn"));
			Assert.True(GameRun.RunUntil(() => GameMain.Instance != null && GameMain.Instance.Level != null && GameMain.Instance.CanPlayerClick(), 20f), "the level did not start");
			Assert.NotNull(GameMain.Instance.GetScene().GetAlly());
			// The puzzle's character holds the chosen pet's id.
			Assert.Equal(petId, GameMain.Instance.puzzleHub.Character.GetComponent<CharacterAnimControll>().AllyId);
		}
		finally
		{
			UserStatusManager.Instance.SetLastUsedCharId(chosen);
			// The chosen pet and the prefab go back even if the level fails to start.
			GameLevelManager.Instance.PetPrefeb = prefab;
		}
		OnMap();
	}

	/// <summary>
	/// With no lives and plenty of gems, buying from the refill view must fill the lives to their
	/// maximum and cost gems.
	/// </summary>
	[Fact]
	public void RefillLivesViewFillsTheLivesForGems()
	{
		GameMenuMain map = OnMap();
		UserStatusManager status = UserStatusManager.Instance;
		UserItemManager items = UserItemManager.Instance;
		int lives = items.GetCount(UserItemManager.staminaId);
		long unlimited = status.GetUnlimitedStaminaTicks();
		// Value 11 is the lives count that the purchase must reach.
		int max = GameValueManager.Instance.GetValue(11).Value;
		items.AddItem(UserItemManager.diamondId, 10000);
		int gems = items.GetCount(UserItemManager.diamondId);
		try
		{
			status.SetUnlimitedStaminaTicks(0);
			SetLives(0);
			status.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
			GameRun.Run(1.5f);
			Tap(map.transform.Find("mapHud/StaminaButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIRestoreLifeView>() != null, 5f), "no refill-lives view");
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UIRestoreLifeView>().transform.Find("PurchaseLifeButton"));
			Assert.Equal(max, items.GetCount(UserItemManager.staminaId));
			Assert.True(items.GetCount(UserItemManager.diamondId) < gems, "the lives cost nothing");
		}
		finally
		{
			// Removes down to the starting gems: gems − 10000. With 50 to start, gems is 10050,
			// and after spending 100 the test removes 9950 − 50 = 9900.
			items.TryRemoveItem(UserItemManager.diamondId, items.GetCount(UserItemManager.diamondId) - (gems - 10000));
			status.SetUnlimitedStaminaTicks(unlimited);
			SetLives(lives);
		}
	}

	/// <summary>
	/// At the starter pack's level, with the offer unseen, the map must show the offer, and its buy
	/// button opens the gem shop and counts one showing.
	/// </summary>
	[Fact]
	public void MapOffersTheStarterPackOnceTheLevelIsReachedAndItsBuyButtonOpensTheGemShop()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		status.SetClearedLevel(System.Math.Max(cleared, GameValueManager.Instance.GetValue(58).Value));
		status.SetStarterPackPopupStatus(0);
		status.SetStarterPackPopupCount(0);
		// The free claw and the rating offers of the same level are taken already.
		status.SetClawMachinePopup(1);
		long rated = status.GetRatingTime();
		// A non-zero rating time keeps the rating prompt from showing at the same level; the
		// rating test sets it to 0 to make the prompt due.
		status.SetRatingTime(1);
		try
		{
			UILoadLevelManager.LoadMainMenu();
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIStarterPackTrigger>() != null, 15f), "no starter pack offer");
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UIStarterPackTrigger>().transform.Find("BuyButton"));
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIDiamondView>() != null, 10f), "the gem shop did not open");
			// Opening the shop from the offer counts the offer as shown once.
			Assert.Equal(1, status.GetStarterPackPopupCount());
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UIDiamondView>().transform.Find("CloseButton"));
			Assert.True(GameRun.RunUntil(() => !GameMenuMain.Instance.bLockScreen, 15f), "the map stayed locked");
		}
		finally
		{
			status.SetClearedLevel(cleared);
			status.SetRatingTime(rated);
		}
	}

	/// <summary>
	/// At the rating level the map asks for a rating. Rating and coming back must pay 100 gems,
	/// while feedback opens the feedback view.
	/// </summary>
	[Theory]
	[InlineData("RateButton")]
	[InlineData("FeedbackButton")]
	public void MapAsksForARatingAtItsLevelAndRatingGivesTheGemsOnReturnOrFeedbackOpens(string button)
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		// The first value of the NeedRating array is the level at which the prompt is due.
		int level = ((GameDataArray)GameArrayManager.Instance.ArrayDic[(int)GameArrayManager.ArrayIndex.NeedRating]).Value[0];
		long rated = status.GetRatingTime();
		long ratedLevel = status.GetRatingMaxLevel();
		status.SetClearedLevel(level);
		status.SetRatingTime(0);
		// A rating level one below the prompt's level lets the prompt come.
		status.SetRatingMaxLevel(level - 1);
		// The free claw and the starter pack offers of the same level are taken already.
		status.SetClawMachinePopup(1);
		status.SetStarterPackPopupStatus(1);
		int gems = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
		try
		{
			UILoadLevelManager.LoadMainMenu();
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIRating>() != null, 15f), "no rating prompt");
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UIRating>().transform.Find(button));
			if (button == "FeedbackButton")
			{
				Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFeedback>() != null, 5f), "no feedback view from the map's prompt");
				GameRun.Run(1f);
				Tap(Object.FindObjectOfType<UIFeedback>().transform.Find("CloseButton"));
				Tap(Object.FindObjectOfType<UIRating>().transform.Find("CloseButton"));
				Assert.True(GameRun.RunUntil(() => !GameMenuMain.Instance.bLockScreen, 15f), "the map stayed locked");
				return;
			}
			// The store's page takes the player out of the game and back.
			PlayerLoop.SendToAll("OnApplicationPause", true);
			PlayerLoop.SendToAll("OnApplicationPause", false);
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIRating>() == null, 5f), "the prompt stayed");
			// The gems are polled because the reward may be paid a few frames after the resume.
			Assert.True(GameRun.RunUntil(() => UserItemManager.Instance.GetCount(UserItemManager.diamondId) == gems + 100, 5f), "no gems for the rating");
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UICommonPopup>() != null, 5f), "no reward shown");
			GameRun.Run(1f);
			Tap(Object.FindObjectOfType<UICommonPopup>().OkButton.transform);
			Assert.True(GameRun.RunUntil(() => !GameMenuMain.Instance.bLockScreen, 15f), "the map stayed locked");
		}
		finally
		{
			status.SetClearedLevel(cleared);
			status.SetRatingTime(rated);
			status.SetRatingMaxLevel(ratedLevel);
		}
	}

	/// <summary>Loads the map again with the progress as it now stands, and lets its popups end.</summary>
	static GameMenuMain ReloadMap()
	{
		// The old map can still be found until the scene swaps, so the wait needs a new instance.
		GameMenuMain before = GameMenuMain.Instance;
		UILoadLevelManager.LoadMainMenu();
		Assert.True(GameRun.RunUntil(() => GameMenuMain.Instance != null && GameMenuMain.Instance != before, 10f), "the map did not load");
		GameRun.Run(3f);
		// The lock is awaited as in OnMap, and its result is not checked.
		GameRun.RunUntil(() => !GameMenuMain.Instance.bLockScreen, 15f);
		return GameMenuMain.Instance;
	}

	static IEnumerable<string> WorldLevels(GameMenuMain map)
	{
		// Sorting with int.Parse orders the numbers by value, so "9" comes before "10".
		return map.transform.Find("MapCanvas/MapScroller/WorldGrid").GetComponentsInChildren<GameLevel>().Select(l => l.transform.Find("Number").GetComponent<Text>().text).OrderBy(int.Parse);
	}

	/// <summary>
	/// Past the tutor planet, with level 23 visited, the map must show world 1's levels, the map
	/// index must list the worlds, and the planet index must open world 1.
	/// </summary>
	[Fact]
	public void PastTheTutorPlanetTheMapShowsTheNextLevelsWorldAndThePlanetIndexOpensIt()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		int visited = status.GetLastVisitedLevel();
		status.SetClearedLevel(22);
		status.SetLastVisitedLevel(23);
		// The free claw and the starter pack offers are taken already.
		status.SetClawMachinePopup(1);
		status.SetStarterPackPopupStatus(1);
		try
		{
			GameMenuMain map = ReloadMap();
			Assert.False(map.TutorMap.activeInHierarchy);
			// World 1 holds levels 16 to 30, which are 15 levels.
			Assert.Equal(Enumerable.Range(16, 15).Select(n => n.ToString()), WorldLevels(map));
			// The right column's map index lists the worlds, last first, with the player's row after world 1's.
			Transform column = Object.FindObjectOfType<UIRightColume>().transform;
			Tap(column.Find("Tabs/MapTab"));
			GameRun.Run(0.5f);
			Assert.Equal(new[] { "Level 31-31", "Level 16-30", "Level 23", "Level 1-15" },
				column.Find("MapIndex/Grid").GetComponentsInChildren<Text>().Where(t => t.name == "levelText").Select(t => t.text));
			Tap(column.Find("Shield"));
			GameRun.Run(1f);

			Tap(map.transform.Find("mapHud/planetButton"));
			// The planet index replaces the world, so the world grid is empty once it shows.
			Assert.True(GameRun.RunUntil(() => map.transform.Find("MapCanvas/MapScroller/WorldGrid").childCount == 0 && map.PlanetIndex.GetComponentsInChildren<UIPlanet>().Length > 0, 5f), "no planet index");
			// A blank at each end, the tutor planet, the planets of worlds 1 and 2, and one to come.
			UIPlanet[] planets = map.PlanetIndex.GetComponentsInChildren<UIPlanet>();
			Assert.Equal(6, planets.Length);
			GameRun.Run(0.5f);
			// Index 2, after the blank and the tutor planet, is world 1's planet.
			Tap(planets[2].transform);
			Assert.True(GameRun.RunUntil(() => !map.PlanetIndex.activeInHierarchy && WorldLevels(map).Count() == 15, 5f), "planet 1 did not open");
		}
		finally
		{
			status.SetClearedLevel(cleared);
			status.SetLastVisitedLevel(visited);
			// The last map status goes back to 0 so that the next map load shows a world, not the
			// planet index.
			status.SetLastMapStatus(0);
			ReloadMap();
		}
	}

	/// <summary>
	/// Clears world 1's last level with world 2 locked, opens the unlock view from the planet
	/// index, and buys the unlock with gems. World 2 must then show level 31.
	/// </summary>
	[Fact]
	public void PlanetsLastLevelClearedLocksTheNextWorldUntilItsUnlockIsBoughtWithGemsOnThePlanetIndex()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		int cleared = status.GetClearedLevel();
		int visited = status.GetLastVisitedLevel();
		int unlock = status.GetUnlockWorld();
		int gems = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
		status.SetClearedLevel(30);
		// An unlock index of -1 means no world is unlocked past world 1; buying sets it to 0.
		status.SetUnlockWorld(-1);
		status.SetClawMachinePopup(1);
		status.SetStarterPackPopupStatus(1);
		UserItemManager.Instance.AddItem(UserItemManager.diamondId, 100);
		try
		{
			GameMenuMain map = ReloadMap();
			// Reloading the map alone does not unlock the world.
			Assert.Equal(-1, status.GetUnlockWorld());
			Tap(map.transform.Find("mapHud/planetButton"));
			// The planet index scrolls to the locked planet and offers its unlock.
			Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIUnlockWorldView>() != null, 10f), "no unlock view");
			GameRun.Run(1f);
			Assert.Equal(-1, status.GetUnlockWorld());
			// No friend has helped, so the help button asks rather than unlocks.
			Transform view = Object.FindObjectOfType<UIUnlockWorldView>().transform;
			Assert.True(view.Find("AskText").gameObject.activeSelf && !view.Find("UnlockText").gameObject.activeSelf);
			int before = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
			Tap(view.Find("PurchaseButton"));
			// World 2 shows only level 31.
			Assert.True(GameRun.RunUntil(() => WorldLevels(map).SequenceEqual(new[] { "31" }), 10f), "world 2 did not open");
			// The map scrolls to the world's level, so its button is on screen.
			GameRun.Run(1f);
			OpenLevel(31);
			Assert.Equal(0, status.GetUnlockWorld());
			// The unlock costs exactly value 57 in gems.
			Assert.Equal(before - GameValueManager.Instance.GetValue(57).Value, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		}
		finally
		{
			status.SetClearedLevel(cleared);
			status.SetLastVisitedLevel(visited);
			status.SetUnlockWorld(unlock);
			status.SetLastMapStatus(0);
			UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, UserItemManager.Instance.GetCount(UserItemManager.diamondId) - gems);
			ReloadMap();
		}
	}
}
