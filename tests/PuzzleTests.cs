/*
 * Runs xUnit tests against the live Unity puzzle game: they tap game objects through Board,
 * advance frames with GameRun, and assert on the score, moves, saved data and the views that open.
 * The helpers treat a normal node with a same-coloured neighbour as a tappable group and read the
 * move limit and goal types. PlayToTheGoals and RunOutOfMoves build wins and losses on top of
 * them. The tests share the game's singleton managers, so several set player state before starting
 * a level, and the free-hammer test restores its changes in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PuzzleTests
{
	/// <summary>
	/// Only Normal nodes are returned, so every group search below ignores item and other node
	/// types.
	/// </summary>
	static List<GamePuzzleNode> Nodes()
	{
		return Board.Nodes(PuzzleNodeInstance.NodeType.Normal);
	}

	/// <summary>
	/// Walks every PuzzleDir from Down up to, but not including, Count. Zero marks a lone node and
	/// anything above zero a node in a poppable group; for example, same-coloured nodes below and
	/// to the left give 2.
	/// </summary>
	static int SameColourNeighbours(GamePuzzleNode n)
	{
		int count = 0;
		for (PuzzleScene.PuzzleDir d = PuzzleScene.PuzzleDir.Down; d < PuzzleScene.PuzzleDir.Count; d++)
		{
			PuzzleBlock b = n.NodeInstance.StayingBlock.GetCoordNeighbour(d);
			// b is null where there is no neighbouring block, and other is null where the block
			// holds no node; both count as no match.
			PuzzleNodeInstance other = b == null ? null : b.StayingNode;
			// Only Normal neighbours with an equal Value count, so an item next to a node never
			// makes it a group.
			if (other != null && other.Type == PuzzleNodeInstance.NodeType.Normal && other.Value == n.NodeInstance.Value)
				count++;
		}
		return count;
	}

	static int MovesLeft(GameMain game)
	{
		return game.Level.GetLimitCounter(GameMain.LimitType.Move);
	}

	static bool IsGoal(GameMain game, GamePuzzleNode n)
	{
		// True when any of the level's targets matches the node's target type under
		// TargetTypeEquals.
		return game.Level.Targets.Any(t => game.TargetTypeEquals(t.Type, game.GetTargetType(n.NodeInstance)));
	}

	[Fact]
	public void TappedGroupPopsScoresAndSpendsAMoveButALoneNodeDoesNot()
	{
		GameMain game = Board.StartLevel(1);
		int score = game.Level.GameScore;
		int moves = MovesLeft(game);

		// On a board with no lone node this is null and the lone-tap checks are skipped.
		GamePuzzleNode lone = Nodes().FirstOrDefault(n => SameColourNeighbours(n) == 0);
		if (lone != null)
		{
			Board.Tap(lone.gameObject);
			Assert.Equal(score, game.Level.GameScore);
			Assert.Equal(moves, MovesLeft(game));
			Assert.NotNull(lone.NodeInstance);
		}

		// First throws when no group exists, so this test needs level 1 to deal at least one.
		GamePuzzleNode grouped = Nodes().First(n => SameColourNeighbours(n) > 0);
		// The instance is kept so the wait below can tell when it has left every normal node.
		PuzzleNodeInstance popped = grouped.NodeInstance;
		Board.Tap(grouped.gameObject);

		Assert.True(game.Level.GameScore > score);
		Assert.Equal(moves - 1, MovesLeft(game));
		// The pop finishes over frames, so this polls for up to 5 seconds instead of checking at
		// once.
		Assert.True(GameRun.RunUntil(() => !Nodes().Any(n => n.NodeInstance == popped), 5f));
	}

	[Fact]
	public void FirstLevelOpensWithItsTutorialWhichATapOnTheMaskCloses()
	{
		GameRun.Start();
		// A player who has not seen the first tutorial.
		UserStatusManager.Instance.GetTutorials()[0] = -1;
		GameMain game = Board.StartLevel(1);

		UITutorialBox box = Object.FindObjectOfType<UITutorialBox>();
		Assert.True(box.IsTutorialShow());
		Assert.StartsWith("Tap a group of pieces", box.normalText.text);
		// Showing the tutorial changes its saved entry from -1 to 1.
		Assert.Equal(1, UserStatusManager.Instance.GetTutorials()[0]);

		Board.Tap(Object.FindObjectOfType<UITutorialMask>().content);
		Assert.True(GameRun.RunUntil(() => !box.gameObject.activeInHierarchy, 5f));
		Assert.True(game.CanPlayerClick());

		// A text that ends when no tutorial is left leaves the board playable.
		Assert.Null(GameTutorialManager.Instance.GetNowTutorial());
		// With no current tutorial left, a TutorialTextEndEvent must not take input away from the
		// player.
		PelviRio.CitrusEventManager.instance.Raise(new TutorialTextEndEvent());
		Assert.True(game.CanPlayerClick());
	}

	[Fact]
	public void LevelIsWonOnItsLastGoalAndItsStarsAreSaved()
	{
		GameMain game = Board.StartLevel(1);

		PlayToTheGoals(game);
		Assert.True(GameRun.RunUntil(() => game.PuzzleGameEndUI.gameObject.activeInHierarchy, 30f));

		// The win has to save both a star count and a score above zero for level 1.
		Assert.True(UserDataManager.Instance.LevelDataSave.GetLevelStarNum(1) > 0);
		Assert.True(UserDataManager.Instance.LevelDataSave.GetLevelScores(1) > 0);
	}

	[Fact]
	public void LevelIsLostOnItsLastMoveAfterTheExtraMovesOffer()
	{
		LoseLevel(2);
	}

	/// <summary>Taps the biggest groups of the goals' colours until the level ends.</summary>
	static void PlayToTheGoals(GameMain game)
	{
		// The loop stops after 40 taps or once the state leaves Running, so a level that cannot be
		// won ends the loop instead of hanging.
		for (int taps = 0; taps < 40 && game.State == GameMain.GameState.Running; taps++)
		{
			List<GamePuzzleNode> groups = Nodes().Where(n => SameColourNeighbours(n) > 0).ToList();
			// Prefers the goal-typed node with the most same-colour neighbours and falls back to
			// the first group; groups.First throws if no group is left.
			GamePuzzleNode best = groups.Where(n => IsGoal(game, n)).OrderByDescending(SameColourNeighbours).FirstOrDefault() ?? groups.First();
			Board.Tap(best.gameObject);
		}
	}

	/// <summary>Plays the level's moves away from its goals, turns down the extra moves and gets the fail view.</summary>
	static UIFailView LoseLevel(int level)
	{
		RunOutOfMoves(Board.StartLevel(level));
		// The fail view comes only after RunOutOfMoves has closed the extra-moves offer.
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFailView>() != null, 10f));
		return Object.FindObjectOfType<UIFailView>();
	}

	static void RunOutOfMoves(GameMain game)
	{
		for (int taps = 0; taps < 60 && game.State == GameMain.GameState.Running; taps++)
		{
			// Groups of non-goal types are tapped first so the goals stay unmet when the moves run
			// out; any group is used when none of those is left.
			GamePuzzleNode other = Nodes().FirstOrDefault(n => SameColourNeighbours(n) > 0 && !IsGoal(game, n)) ?? Nodes().First(n => SameColourNeighbours(n) > 0);
			Board.Tap(other.gameObject);
		}
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIPlusStepView>() != null, 10f));
		UIPlusStepView offer = Object.FindObjectOfType<UIPlusStepView>();
		GameRun.Run(2f);

		// Closing the offer turns down the extra moves, which leads on to the fail view.
		Board.Tap(offer.transform.Find("Close").gameObject);
	}

	[Fact]
	public void FailViewsAdGivesAFreeHammerInTheRetriedLevel()
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		const int hammerId = 401;
		int cleared = status.GetClearedLevel();
		int hammers = UserItemManager.Instance.GetCount(hammerId);
		// Raises the cleared level to at least GameValueManager value 93, keeping a higher one.
		status.SetClearedLevel(System.Math.Max(cleared, GameValueManager.Instance.GetValue(93).Value));
		// All stock hammers are removed so the count of 0 at the end shows the free hammer was
		// used, not a stocked one.
		UserItemManager.Instance.TryRemoveItem(hammerId, hammers);
		status.SetAdFreeHammerTime(0);
		status.SetAdFreeHammerTick(0);
		// The offer comes on every other try of a level: this one is the second.
		AdsUtility.Instance.ResetFailCounter();
		AdsUtility.Instance.TryToShowLevelStart();
		// The finally block restores the cleared level, the hammer count and FreeHammer even when
		// an assert fails.
		try
		{
			UIFailView fail = LoseLevel(2);
			GameRun.Run(1f);
			UserItemManager.Instance.AddItem(UserItemManager.staminaId, 1);
			GameMain lost = GameMain.Instance;
			Board.Tap(fail.transform.Find("adGroup/WatchAdButton").gameObject);
			Assert.True(GameRun.WaitFor(() => GameMain.Instance != null && GameMain.Instance.IsGameRunning() && GameMain.Instance.CanPlayerClick() && !fail.gameObject.activeInHierarchy, 15f), "the level was not retried");

			GameMain game = GameMain.Instance;
			PuzzleItemItem hammer = Object.FindObjectsOfType<PuzzleItemItem>().First(i => i.name == "Hammer");
			Assert.True(hammer.freeLabel.activeSelf, "no free hammer");
			Board.Tap(hammer.gameObject);
			PuzzleNodeInstance popped = null;
			// Taps nodes in list order for up to 5 taps while the game is picking, and popped
			// keeps the last one tapped; Nodes()[taps] throws on a board with fewer nodes.
			for (int taps = 0; taps < 5 && game.IsPicking(); taps++)
			{
				popped = Nodes()[taps].NodeInstance;
				Board.Tap(popped.SceneNode.gameObject);
			}
			Assert.True(GameRun.RunUntil(() => popped.SceneNode == null, 5f));
			// The free hammer has been spent and the stock count is still zero.
			Assert.False(GameLevelManager.Instance.FreeHammer);
			Assert.Equal(0, UserItemManager.Instance.GetCount(hammerId));
		}
		finally
		{
			status.SetClearedLevel(cleared);
			// Adds back the difference between the old and the current count.
			UserItemManager.Instance.AddItem(hammerId, hammers - UserItemManager.Instance.GetCount(hammerId));
			GameLevelManager.Instance.FreeHammer = false;
		}
	}

	[Fact]
	public void StartBoosterChosenInTheLevelPopupIsPlacedOnTheBoardAndSpent()
	{
		GameRun.Start();
		const int bombId = 402;
		UserItemManager.Instance.AddItem(UserItemManager.staminaId, 1);
		UserItemManager.Instance.AddItem(bombId, 1);
		// The count is read after adding one bomb, so at least one is there to spend.
		int bombs = UserItemManager.Instance.GetCount(bombId);
		// The map opens on its levels, not on the planet index that an earlier map may have left.
		UserStatusManager.Instance.SetLastMapStatus(0);
		UILoadLevelManager.LoadMainMenu();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameMenuMain>() != null && Object.FindObjectOfType<GameMain>() == null, 10f));
		GameRun.Run(3f);
		// Picks the map cell whose Number text is "1".
		GameLevel cell = Object.FindObjectsOfType<GameLevel>().First(l => l.transform.Find("Number").GetComponent<UnityEngine.UI.Text>().text == "1");
		Assert.True(ExecuteEvents.Tap(cell.transform.Find("Button").gameObject));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UILoadLevelView>() != null, 5f));
		GameRun.Run(2f);
		UILoadLevelView popup = Object.FindObjectOfType<UILoadLevelView>();

		// StartBoost0 selects a start booster; the level must then show an Area3 item node and the
		// bomb count drops by one.
		Assert.True(ExecuteEvents.Tap(popup.transform.Find("StartBoost0").gameObject));
		Assert.True(ExecuteEvents.Tap(popup.transform.Find("startLevleBtn").gameObject));
		Assert.True(GameRun.RunUntil(() => GameMain.Instance != null && GameMain.Instance.Level != null && GameMain.Instance.CanPlayerClick(), 20f));

		Assert.Contains(Object.FindObjectsOfType<GamePuzzleNode>(), n => n.NodeInstance != null && n.NodeInstance.Type == PuzzleNodeInstance.NodeType.Item && n.NodeInstance.Item == PuzzleNodeInstance.ItemType.Area3);
		Assert.Equal(bombs - 1, UserItemManager.Instance.GetCount(bombId));
	}

	[Fact]
	public void MultiStageLevelBuildsTheNextBoardOnItsStageGoalsAndIsWonOnTheLast()
	{
		GameMain game = Board.StartLevel(31);
		// The level starts on sub-stage 0.
		Assert.Equal(0, game.Level.currentSubId);

		// Runs up to 80 rounds, ending early once the end view is showing.
		for (int taps = 0; taps < 80 && !game.PuzzleGameEndUI.gameObject.activeInHierarchy; taps++)
		{
			// A deal that runs out of moves takes the offer of five more for gems.
			if (game.State != GameMain.GameState.Running)
			{
				UIPlusStepView offer = null;
				// offer is assigned inside the condition; the wait also ends when the end view
				// appears, and AddStep is tapped only when an offer was found.
				if (GameRun.RunUntil(() => (offer = Object.FindObjectOfType<UIPlusStepView>()) != null || game.PuzzleGameEndUI.gameObject.activeInHierarchy, 10f) && offer != null)
				{
					// The extra moves are bought with gems, so 1000 are added first so the
					// purchase does not fail for lack of gems.
					UserItemManager.Instance.AddItem(UserItemManager.diamondId, 1000);
					GameRun.Run(2f);
					Board.Tap(offer.transform.Find("AddStep").gameObject);
				}
				// Skips the tap and checks the state again on the next round.
				continue;
			}
			List<GamePuzzleNode> groups = Nodes().Where(n => SameColourNeighbours(n) > 0).ToList();
			GamePuzzleNode best = groups.Where(n => IsGoal(game, n)).OrderByDescending(SameColourNeighbours).FirstOrDefault() ?? groups.First();
			Board.Tap(best.gameObject);
			// Waits until nothing is flying and the scene is idle so the next round reads a
			// settled board; a timeout here is ignored.
			GameRun.RunUntil(() => !game.HasFlyingNode() && game.GetScene().IsInIdle(), 5f);
		}
		Assert.True(GameRun.RunUntil(() => game.PuzzleGameEndUI.gameObject.activeInHierarchy, 30f), "no end view: " + game.State + " " + MovesLeft(game));

		// Ending on sub id 1 shows the board of the second stage was built and won.
		Assert.Equal(1, game.Level.currentSubId);
		Assert.Equal(1, game.GetCurrentLevelData().LevelSubId);
		Assert.True(UserDataManager.Instance.LevelDataSave.GetLevelStarNum(31) > 0);
	}

	/// <summary>From the title in the event's days, as the player enters it: the event button, then the entry popup's button.</summary>
	static GameMain EnterMedalEvent(int progress)
	{
		GameRun.Start();
		UserStatusManager status = UserStatusManager.Instance;
		// Raises the cleared level to at least GameValueManager value 114.
		status.SetClearedLevel(System.Math.Max(status.GetClearedLevel(), GameValueManager.Instance.GetValue(114).Value));
		status.SetChickProgress(progress);
		// The status is half the progress, rounded down: progress 0 and 1 both give 0.
		status.SetChickStatus(progress / 2);
		status.SetChickTicket(3);
		// IsInEvent is set from GameUtility.IsInEventTime on a fixed day.
		GameLevelManager.Instance.IsInEvent = GameUtility.IsInEventTime(new System.DateTime(2026, 12, 18));
		// The current loading screen is recorded so the wait below looks for a new instance
		// instead of accepting the old one.
		GameInitLoading before = Object.FindObjectOfType<GameInitLoading>();
		UILoadLevelManager.LoadLoading();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameInitLoading>() != null && Object.FindObjectOfType<GameInitLoading>() != before, 10f));
		GameInitLoading title = Object.FindObjectOfType<GameInitLoading>();
		Assert.True(GameRun.RunUntil(() => title.transform.Find("SpecialLevelButton").gameObject.activeInHierarchy, 10f), "no event button");

		Board.Tap(title.transform.Find("SpecialLevelButton").gameObject);
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIChickEnterView>() != null, 5f), "no event popup");
		// For progress 1 the seed is 12002, the same number the medal test expects as the level
		// id.
		Board.Seed = 12001 + progress;
		Board.Tap(Object.FindObjectOfType<UIChickEnterView>().transform.Find("EnterButton").gameObject);
		Assert.True(GameRun.RunUntil(() => GameMain.Instance != null && GameMain.Instance.Level != null && GameMain.Instance.CanPlayerClick(), 20f), "the event level did not start");
		return GameMain.Instance;
	}

	[Fact]
	public void MedalEventPlaysItsLevelsInTurnAndEverySecondWinOpensAChestWithItsRewards()
	{
		GameMain game = EnterMedalEvent(1);
		Assert.Equal(12002, game.Level.Id);
		int gems = UserItemManager.Instance.GetCount(1);

		PlayToTheGoals(game);
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIChickWinView>() != null, 30f), "no event win view");
		// The win moves progress from 1 to 2 and status from 0 to 1, pays the first entry of chick
		// reward 0 in item 1, and leaves the 3 tickets as they were.
		Assert.Equal(2, UserStatusManager.Instance.GetChickProgress());
		Assert.Equal(1, UserStatusManager.Instance.GetChickStatus());
		Assert.Equal(gems + GameArrayManager.Instance.GetChickReward(0)[0], UserItemManager.Instance.GetCount(1));
		Assert.Equal(3, UserStatusManager.Instance.GetChickTicket());

		GameRun.Run(8f);
		Board.Tap(Object.FindObjectOfType<UIChickWinView>().transform.Find("Next").gameObject);
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameInitLoading>() != null, 10f), "not back on the title");
	}

	[Fact]
	public void LostMedalEventLevelCostsAMedalAndIsRetriedWhileOneIsLeft()
	{
		GameMain game = EnterMedalEvent(0);
		RunOutOfMoves(game);
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIChickFailView>() != null, 10f), "no event fail view");
		// The loss takes one of the three tickets and leaves progress at 0.
		Assert.Equal(2, UserStatusManager.Instance.GetChickTicket());
		Assert.Equal(0, UserStatusManager.Instance.GetChickProgress());

		Board.Tap(Object.FindObjectOfType<UIChickFailView>().transform.Find("Retry").gameObject);
		Assert.True(GameRun.RunUntil(() => GameMain.Instance != null && GameMain.Instance != game && GameMain.Instance.Level != null, 20f), "the event level did not start again");
		// With progress still 0, the retry replays level 12001.
		Assert.Equal(12001, GameMain.Instance.Level.Id);
	}
}
