using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PowerUpTests
{
	/// <summary>Starts the level as the map's level popup does: last visited level, then the puzzle scene.</summary>
	static GameMain StartLevel(int level)
	{
		GameRun.Start();
		GameMain before = Object.FindObjectOfType<GameMain>();
		UserItemManager.Instance.AddItem(UserItemManager.staminaId, 1);
		UserStatusManager.Instance.SetLastVisitedLevel(level);
		UILoadLevelManager.LoadLevle(null);
		Assert.True(GameRun.RunUntil(() => GameMain.Instance != null && GameMain.Instance != before && GameMain.Instance.Level != null && GameMain.Instance.CanPlayerClick(), 20f));
		return GameMain.Instance;
	}

	static List<GamePuzzleNode> Nodes(PuzzleNodeInstance.NodeType type)
	{
		return Object.FindObjectsOfType<GamePuzzleNode>()
			.Where(n => n.NodeInstance != null && n.NodeInstance.Type == type && n.NodeInstance.StayingBlock != null)
			.ToList();
	}

	/// <summary>The same-coloured normal nodes connected to the node, itself included.</summary>
	static int GroupSize(GamePuzzleNode n)
	{
		HashSet<PuzzleNodeInstance> group = new HashSet<PuzzleNodeInstance> { n.NodeInstance };
		Stack<PuzzleNodeInstance> open = new Stack<PuzzleNodeInstance>(group);
		while (open.Count > 0)
		{
			PuzzleNodeInstance at = open.Pop();
			for (PuzzleScene.PuzzleDir d = PuzzleScene.PuzzleDir.Down; d < PuzzleScene.PuzzleDir.Count; d++)
			{
				PuzzleBlock b = at.StayingBlock.GetCoordNeighbour(d);
				PuzzleNodeInstance other = b == null ? null : b.StayingNode;
				if (other != null && other.Type == PuzzleNodeInstance.NodeType.Normal && other.Value == n.NodeInstance.Value && group.Add(other))
					open.Push(other);
			}
		}
		return group.Count;
	}

	/// <summary>Taps the node as a player's finger does, then lets the board settle.</summary>
	static void Tap(GameObject target)
	{
		Assert.True(ExecuteEvents.Tap(target));
		GameRun.Run(0.2f);
		GameRun.RunUntil(() => GameMain.Instance == null || GameMain.Instance.CanPlayerClick() || GameMain.Instance.State != GameMain.GameState.Running, 10f);
	}

	[Fact]
	public void BigGroupMakesAPowerUpThatPopsMoreThanItselfWhenTapped()
	{
		GameMain game = StartLevel(1);

		for (int taps = 0; taps < 15 && Nodes(PuzzleNodeInstance.NodeType.Item).Count == 0; taps++)
		{
			GamePuzzleNode biggest = Nodes(PuzzleNodeInstance.NodeType.Normal).OrderByDescending(GroupSize).First();
			bool big = GroupSize(biggest) > 4;
			Tap(biggest.gameObject);
			if (big)
				Assert.True(GameRun.RunUntil(() => Nodes(PuzzleNodeInstance.NodeType.Item).Count > 0, 5f));
		}
		GamePuzzleNode item = Nodes(PuzzleNodeInstance.NodeType.Item).First();
		GameRun.Run(1f);
		PuzzleNodeInstance fired = item.NodeInstance;
		List<PuzzleNodeInstance> before = Nodes(PuzzleNodeInstance.NodeType.Normal).Select(n => n.NodeInstance).ToList();
		int score = game.Level.GameScore;

		Tap(item.gameObject);

		Assert.True(GameRun.RunUntil(() => !Nodes(PuzzleNodeInstance.NodeType.Item).Any(n => n.NodeInstance == fired), 5f));
		Assert.True(game.Level.GameScore > score);
		Assert.True(before.Count(n => n.SceneNode == null) > 1);
	}
}
