using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PuzzleTests
{
	static List<GamePuzzleNode> Nodes()
	{
		return Board.Nodes(PuzzleNodeInstance.NodeType.Normal);
	}

	static int SameColourNeighbours(GamePuzzleNode n)
	{
		int count = 0;
		for (PuzzleScene.PuzzleDir d = PuzzleScene.PuzzleDir.Down; d < PuzzleScene.PuzzleDir.Count; d++)
		{
			PuzzleBlock b = n.NodeInstance.StayingBlock.GetCoordNeighbour(d);
			PuzzleNodeInstance other = b == null ? null : b.StayingNode;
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
		return game.Level.Targets.Any(t => game.TargetTypeEquals(t.Type, game.GetTargetType(n.NodeInstance)));
	}

	[Fact]
	public void TappedGroupPopsScoresAndSpendsAMoveButALoneNodeDoesNot()
	{
		GameMain game = Board.StartLevel(1);
		int score = game.Level.GameScore;
		int moves = MovesLeft(game);

		GamePuzzleNode lone = Nodes().FirstOrDefault(n => SameColourNeighbours(n) == 0);
		if (lone != null)
		{
			Board.Tap(lone.gameObject);
			Assert.Equal(score, game.Level.GameScore);
			Assert.Equal(moves, MovesLeft(game));
			Assert.NotNull(lone.NodeInstance);
		}

		GamePuzzleNode grouped = Nodes().First(n => SameColourNeighbours(n) > 0);
		PuzzleNodeInstance popped = grouped.NodeInstance;
		Board.Tap(grouped.gameObject);

		Assert.True(game.Level.GameScore > score);
		Assert.Equal(moves - 1, MovesLeft(game));
		Assert.True(GameRun.RunUntil(() => !Nodes().Any(n => n.NodeInstance == popped), 5f));
	}

	[Fact]
	public void LevelIsWonOnItsLastGoalAndItsStarsAreSaved()
	{
		GameMain game = Board.StartLevel(1);

		for (int taps = 0; taps < 40 && game.State == GameMain.GameState.Running; taps++)
		{
			List<GamePuzzleNode> groups = Nodes().Where(n => SameColourNeighbours(n) > 0).ToList();
			GamePuzzleNode best = groups.Where(n => IsGoal(game, n)).OrderByDescending(SameColourNeighbours).FirstOrDefault() ?? groups.First();
			Board.Tap(best.gameObject);
		}
		Assert.True(GameRun.RunUntil(() => game.PuzzleGameEndUI.gameObject.activeInHierarchy, 30f));

		Assert.True(UserDataManager.Instance.LevelDataSave.GetLevelStarNum(1) > 0);
		Assert.True(UserDataManager.Instance.LevelDataSave.GetLevelScores(1) > 0);
	}

	[Fact]
	public void LevelIsLostOnItsLastMoveAfterTheExtraMovesOffer()
	{
		GameMain game = Board.StartLevel(2);

		for (int taps = 0; taps < 60 && game.State == GameMain.GameState.Running; taps++)
		{
			GamePuzzleNode other = Nodes().FirstOrDefault(n => SameColourNeighbours(n) > 0 && !IsGoal(game, n)) ?? Nodes().First(n => SameColourNeighbours(n) > 0);
			Board.Tap(other.gameObject);
		}
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIPlusStepView>() != null, 10f));
		UIPlusStepView offer = Object.FindObjectOfType<UIPlusStepView>();
		GameRun.Run(2f);

		Board.Tap(offer.transform.Find("Close").gameObject);
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UIFailView>() != null, 10f));
	}

	[Fact]
	public void StartBoosterChosenInTheLevelPopupIsPlacedOnTheBoardAndSpent()
	{
		GameRun.Start();
		const int bombId = 402;
		UserItemManager.Instance.AddItem(UserItemManager.staminaId, 1);
		UserItemManager.Instance.AddItem(bombId, 1);
		int bombs = UserItemManager.Instance.GetCount(bombId);
		UILoadLevelManager.LoadMainMenu();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameMenuMain>() != null && Object.FindObjectOfType<GameMain>() == null, 10f));
		GameRun.Run(3f);
		GameLevel cell = Object.FindObjectsOfType<GameLevel>().First(l => l.transform.Find("Number").GetComponent<UnityEngine.UI.Text>().text == "1");
		Assert.True(ExecuteEvents.Tap(cell.transform.Find("Button").gameObject));
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<UILoadLevelView>() != null, 5f));
		GameRun.Run(2f);
		UILoadLevelView popup = Object.FindObjectOfType<UILoadLevelView>();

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
		Assert.Equal(0, game.Level.currentSubId);

		for (int taps = 0; taps < 60 && game.State == GameMain.GameState.Running; taps++)
		{
			List<GamePuzzleNode> groups = Nodes().Where(n => SameColourNeighbours(n) > 0).ToList();
			GamePuzzleNode best = groups.Where(n => IsGoal(game, n)).OrderByDescending(SameColourNeighbours).FirstOrDefault() ?? groups.First();
			Board.Tap(best.gameObject);
			GameRun.RunUntil(() => !game.HasFlyingNode() && game.GetScene().IsInIdle(), 5f);
		}
		Assert.True(GameRun.RunUntil(() => game.PuzzleGameEndUI.gameObject.activeInHierarchy, 30f), "no end view: " + game.State + " " + MovesLeft(game));

		Assert.Equal(1, game.Level.currentSubId);
		Assert.Equal(1, game.GetCurrentLevelData().LevelSubId);
		Assert.True(UserDataManager.Instance.LevelDataSave.GetLevelStarNum(31) > 0);
	}
}
