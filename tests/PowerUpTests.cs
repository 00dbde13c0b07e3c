using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PowerUpTests
{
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

	[Fact]
	public void BigGroupMakesAPowerUpThatPopsMoreThanItselfWhenTapped()
	{
		GameMain game = Board.StartLevel(1);

		// A group still settling does not pop, so the biggest group is tapped again until an item shows.
		for (int taps = 0; taps < 30 && Board.Nodes(PuzzleNodeInstance.NodeType.Item).Count == 0; taps++)
		{
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).OrderByDescending(GroupSize).First().gameObject);
			GameRun.RunUntil(() => Board.Nodes(PuzzleNodeInstance.NodeType.Item).Count > 0, 2f);
		}
		GamePuzzleNode item = Board.Nodes(PuzzleNodeInstance.NodeType.Item).First();
		PuzzleNodeInstance fired = item.NodeInstance;
		List<PuzzleNodeInstance> before = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Select(n => n.NodeInstance).ToList();
		int score = game.Level.GameScore;

		for (int taps = 0; taps < 5 && Board.Nodes(PuzzleNodeInstance.NodeType.Item).Any(n => n.NodeInstance == fired); taps++)
		{
			GameRun.Run(1f);
			Board.Tap(item.gameObject);
			GameRun.RunUntil(() => !Board.Nodes(PuzzleNodeInstance.NodeType.Item).Any(n => n.NodeInstance == fired), 3f);
		}

		Assert.DoesNotContain(Board.Nodes(PuzzleNodeInstance.NodeType.Item), n => n.NodeInstance == fired);
		Assert.True(game.Level.GameScore > score);
		Assert.True(GameRun.RunUntil(() => before.Count(n => n.SceneNode == null) > 1, 5f));
	}

	[Fact]
	public void HammerButtonThenATapOnANodePopsItAndSpendsAHammer()
	{
		GameRun.Start();
		const int hammerId = 401;
		int cleared = UserStatusManager.Instance.GetClearedLevel();
		int hammers = UserItemManager.Instance.GetCount(hammerId);
		UserStatusManager.Instance.SetClearedLevel(System.Math.Max(cleared, GameItemManager.Instance.GetItem(hammerId).Rarity));
		UserItemManager.Instance.AddItem(hammerId, 1);
		try
		{
			GameMain game = Board.StartLevel(1);
			Board.Tap(Object.FindObjectsOfType<PuzzleItemItem>().First(i => i.name == "Hammer").gameObject);
			Assert.True(game.IsPicking());
			// A node still settling takes no hammer, and the pick stays open for another.
			PuzzleNodeInstance popped = null;
			for (int taps = 0; taps < 5 && game.IsPicking(); taps++)
			{
				popped = Board.Nodes(PuzzleNodeInstance.NodeType.Normal)[taps].NodeInstance;
				Board.Tap(popped.SceneNode.gameObject);
			}

			Assert.True(GameRun.RunUntil(() => popped.SceneNode == null && game.CanPlayerClick(), 5f));
			Assert.False(game.IsPicking());
			Assert.Equal(hammers, UserItemManager.Instance.GetCount(hammerId));
		}
		finally
		{
			UserStatusManager.Instance.SetClearedLevel(cleared);
			if (UserItemManager.Instance.GetCount(hammerId) > hammers)
				UserItemManager.Instance.TryRemoveItem(hammerId, UserItemManager.Instance.GetCount(hammerId) - hammers);
		}
	}

	[Fact]
	public void ChosenPetChargesFromPopsOfItsColours()
	{
		GameRun.Start();
		const int petId = 1;
		long chosen = UserStatusManager.Instance.GetLastUsedCharId();
		string prefab = GameLevelManager.Instance.PetPrefeb;
		UserStatusManager.Instance.SetLastUsedCharId(petId);
		GameLevelManager.Instance.PetPrefeb = GameSkillManager.Instance.GetCharPrefabNameById(petId);
		try
		{
			GameMain game = Board.StartLevel(1);
			PuzzleMonster pet = game.GetScene().GetAlly();
			Assert.NotNull(pet);
			PuzzleNodeInstance.NodeValue[] bits = { PuzzleNodeInstance.NodeValue.Red, PuzzleNodeInstance.NodeValue.Yellow, PuzzleNodeInstance.NodeValue.Green,
				PuzzleNodeInstance.NodeValue.Blue, PuzzleNodeInstance.NodeValue.Purple, PuzzleNodeInstance.NodeValue.Orange };
			int energyFrom = GameSkillManager.Instance.LoadAlly(petId).EnergyFrom;
			Assert.Equal(0f, pet.GetMp());

			// A group still settling does not pop, so another is tapped.
			for (int taps = 0; taps < 15 && pet.GetMp() == 0; taps++)
			{
				List<GamePuzzleNode> groups = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(n => GroupSize(n) > 1 && GroupSize(n) < 5).ToList();
				GamePuzzleNode ofItsColours = groups.FirstOrDefault(n => (energyFrom & (1 << System.Array.IndexOf(bits, n.NodeInstance.Value))) != 0) ?? groups.First();
				Board.Tap(ofItsColours.gameObject);
				GameRun.RunUntil(() => pet.GetMp() > 0, 2f);
			}

			Assert.True(pet.GetMp() > 0 && pet.GetSkillChargeRate() > 0);
		}
		finally
		{
			UserStatusManager.Instance.SetLastUsedCharId(chosen);
			GameLevelManager.Instance.PetPrefeb = prefab;
		}
	}
}
