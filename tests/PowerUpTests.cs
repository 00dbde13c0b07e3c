/*
 * Drives power-ups, boosters and pets end to end on running levels. Each test starts a level
 * through Board, taps scene objects and advances the game with GameRun.Run or RunUntil, then
 * checks the board, score, counters or picking state. GroupSize and ItemsBeside read the board
 * through each block's coordinate neighbours to decide what to tap. A node still settling ignores
 * a tap, so most tests retry inside a bounded loop until the expected change shows. WithHammers
 * and WithPet change the player's saved stock, progress or pet for one test and restore them in a
 * finally block, so every level start that needs them must run inside their callback.
 */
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
		// Flood fill from the node: the set records every node reached and the stack holds those
		// whose neighbours are still unread. For example, a node with one same-coloured neighbour,
		// which has one more, gives 3.
		HashSet<PuzzleNodeInstance> group = new HashSet<PuzzleNodeInstance> { n.NodeInstance };
		Stack<PuzzleNodeInstance> open = new Stack<PuzzleNodeInstance>(group);
		while (open.Count > 0)
		{
			PuzzleNodeInstance at = open.Pop();
			// Visits every direction from Down up to but not including Count, so Down must be the
			// lowest direction value.
			for (PuzzleScene.PuzzleDir d = PuzzleScene.PuzzleDir.Down; d < PuzzleScene.PuzzleDir.Count; d++)
			{
				PuzzleBlock b = at.StayingBlock.GetCoordNeighbour(d);
				PuzzleNodeInstance other = b == null ? null : b.StayingNode;
				// group.Add returns false for a node already reached, which stops the fill from
				// revisiting nodes around loops. Only Normal nodes join, so an item or obstacle of
				// the same value ends the group.
				if (other != null && other.Type == PuzzleNodeInstance.NodeType.Normal && other.Value == n.NodeInstance.Value && group.Add(other))
					open.Push(other);
			}
		}
		// The count includes the start node, so a lone node gives 1. The tests treat more than 1
		// as a tappable group and 5 or more as one that makes a power-up.
		return group.Count;
	}

	[Fact]
	public void BigGroupMakesAPowerUpThatPopsMoreThanItselfWhenTapped()
	{
		GameMain game = Board.StartLevel(1);

		// A group still settling does not pop, so the biggest group is tapped again until an item shows.
		for (int taps = 0; taps < 30 && Board.Nodes(PuzzleNodeInstance.NodeType.Item).Count == 0; taps++)
		{
			// Ties in size go to whichever node Board.Nodes lists first.
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).OrderByDescending(GroupSize).First().gameObject);
			// The result of RunUntil is ignored here; the loop condition checks for an item again.
			GameRun.RunUntil(() => Board.Nodes(PuzzleNodeInstance.NodeType.Item).Count > 0, 2f);
		}
		GamePuzzleNode item = Board.Nodes(PuzzleNodeInstance.NodeType.Item).First();
		// The item's NodeInstance is kept so it can still be recognised after the scene node list
		// is rebuilt.
		PuzzleNodeInstance fired = item.NodeInstance;
		// Snapshot of the normal pieces; a piece whose SceneNode later becomes null counts as
		// popped.
		List<PuzzleNodeInstance> before = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Select(n => n.NodeInstance).ToList();
		int score = game.Level.GameScore;

		for (int taps = 0; taps < 5 && Board.Nodes(PuzzleNodeInstance.NodeType.Item).Any(n => n.NodeInstance == fired); taps++)
		{
			// The one-second wait before each tap gives the new item time to settle.
			GameRun.Run(1f);
			Board.Tap(item.gameObject);
			GameRun.RunUntil(() => !Board.Nodes(PuzzleNodeInstance.NodeType.Item).Any(n => n.NodeInstance == fired), 3f);
		}

		Assert.DoesNotContain(Board.Nodes(PuzzleNodeInstance.NodeType.Item), n => n.NodeInstance == fired);
		Assert.True(game.Level.GameScore > score);
		// The item is not in the snapshot, so more than one null SceneNode means at least two
		// normal pieces were taken by the blast.
		Assert.True(GameRun.RunUntil(() => before.Count(n => n.SceneNode == null) > 1, 5f));
	}

	/// <summary>The power-ups beside the node.</summary>
	static List<PuzzleNodeInstance> ItemsBeside(GamePuzzleNode n)
	{
		// The list is empty when no neighbour holds an item. IsItemNode is used here instead of
		// the Type check.
		List<PuzzleNodeInstance> items = new List<PuzzleNodeInstance>();
		for (PuzzleScene.PuzzleDir d = PuzzleScene.PuzzleDir.Down; d < PuzzleScene.PuzzleDir.Count; d++)
		{
			PuzzleBlock b = n.NodeInstance.StayingBlock.GetCoordNeighbour(d);
			if (b != null && b.StayingNode != null && b.StayingNode.IsItemNode())
				items.Add(b.StayingNode);
		}
		return items;
	}

	[Fact]
	public void TwoPowerUpsSideBySideMergeWhenOneIsTappedAndBlastMoreThanEither()
	{
		GameMain game = Board.StartLevel(10);
		// Big groups make power-ups where they are tapped, so the big group nearest a power-up is tapped
		// until two lie side by side.
		System.Func<GamePuzzleNode, int> toNearestItem = n => Board.Nodes(PuzzleNodeInstance.NodeType.Item)
			.Select(i => System.Math.Abs(i.NodeInstance.StayingBlock.Coord.x - n.NodeInstance.StayingBlock.Coord.x) + System.Math.Abs(i.NodeInstance.StayingBlock.Coord.y - n.NodeInstance.StayingBlock.Coord.y))
			.DefaultIfEmpty(0).Min();
		// Stops after 60 taps, when the level leaves Running, or once some item has an item beside
		// it.
		for (int taps = 0; taps < 60 && game.State == GameMain.GameState.Running && !Board.Nodes(PuzzleNodeInstance.NodeType.Item).Any(n => ItemsBeside(n).Count > 0); taps++)
		{
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal)
				.OrderByDescending(n => GroupSize(n) >= 5).ThenBy(toNearestItem).ThenByDescending(GroupSize).First().gameObject);
			GameRun.Run(1f);
		}
		// First throws when the loop ended without an adjacent pair, which fails the test at this
		// point.
		GamePuzzleNode tapped = Board.Nodes(PuzzleNodeInstance.NodeType.Item).First(n => ItemsBeside(n).Count > 0);
		List<PuzzleNodeInstance> pair = ItemsBeside(tapped);
		// The pair holds every item beside the tapped one plus the tapped one, so it can hold more
		// than two.
		pair.Add(tapped.NodeInstance);
		List<PuzzleNodeInstance> before = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Select(n => n.NodeInstance).ToList();

		// An item still settling does not merge, so it is tapped again.
		for (int taps = 0; taps < 5 && pair.All(n => n.SceneNode != null); taps++)
		{
			Board.Tap(tapped.gameObject);
			GameRun.Run(1f);
		}

		// Passes only if every item in the pair is gone and at least 10 snapshot pieces popped
		// within 8 seconds.
		Assert.True(GameRun.RunUntil(() => pair.All(n => n.SceneNode == null) && before.Count(n => n.SceneNode == null) >= 10, 8f));
	}

	[Fact]
	public void ComboPiecePopsUntappedWhenItsColourLandsBesideItAndCountsTowardItsGoal()
	{
		GameMain game = Board.StartLevel(13);
		// The AutoBlue counter counts down, so it is read before play and compared afterwards.
		int goal = game.Level.GetTargetCounter(GameMain.TargetType.AutoBlue);
		System.Func<int> combos = () => Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Count(n => n.NodeInstance.IsComboNode());
		int before = combos();
		// The level must start with combo pieces on the board.
		Assert.True(before > 0);

		// Groups just above the combos' row are tapped, so that what falls lands beside them.
		ObstacleTests.TapUntilGoalDrops(game, GameMain.TargetType.AutoBlue, n => n.NodeInstance.StayingBlock.Coord.y == 3);

		// Popped is the drop in the goal counter. For example, a goal of 6 that falls to 4 gives
		// 2, and the board must then hold exactly 2 fewer combos.
		int popped = goal - game.Level.GetTargetCounter(GameMain.TargetType.AutoBlue);
		Assert.True(popped > 0);
		Assert.Equal(before - popped, combos());
	}

	[Fact]
	public void IdleBoardHintsATappableGroupAfterFiveSeconds()
	{
		GameMain game = Board.StartLevel(1);
		// A piece counts as hinted when its Image colour is anything other than white.
		System.Func<List<GamePuzzleNode>> hinted = () => Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(n => n.GetComponent<UnityEngine.UI.Image>().color != Color.white).ToList();
		// The wait starts over after a move, once the board is still again.
		int moves = game.Level.GetLimitCounter(GameMain.LimitType.Move);
		// Taps repeat until the move counter changes, which shows a move was accepted.
		for (int taps = 0; taps < 5 && game.Level.GetLimitCounter(GameMain.LimitType.Move) == moves; taps++)
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).OrderByDescending(GroupSize).First().gameObject);
		Assert.True(GameRun.RunUntil(() => game.GetScene().FSM.IsInState(PuzzleSceneFSM.StateUniqueId.Idle), 10f));
		// No hint may appear within 4 seconds of Idle, but one must appear within the 3 seconds
		// after that. This places the hint between 4 and 7 seconds of stillness.
		GameRun.Run(4f);
		Assert.Empty(hinted());

		Assert.True(GameRun.RunUntil(() => hinted().Count > 0, 3f));
		Assert.Single(hinted().Select(n => n.NodeInstance.Value).Distinct());
		// The hint must cover the whole group, and that group must be a single colour.
		Assert.Equal(GroupSize(hinted()[0]), hinted().Count);
	}

	[Fact]
	public void BoardWithoutAGroupShufflesItselfIntoOneWithGroups()
	{
		GameMain game = Board.StartLevel(1);
		PuzzleSceneInstance scene = game.GetScene();
		System.Func<int> grouped = () => Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Count(n => GroupSize(n) > 1);
		// No move of the player's leaves a board without a group, so its nodes are swapped, a pair at a time as the
		// shuffle booster swaps them: a node beside its colour trades places with the one whose colour fits there best.
		List<PuzzleBlockInstance> blocks = scene.GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, true);
		// Counts the neighbours of a block whose staying node has the given value.
		System.Func<PuzzleBlock, PuzzleNodeInstance.NodeValue, int> touching = (at, value) => Enumerable.Range(0, (int)PuzzleScene.PuzzleDir.Count)
			.Select(d => at.GetCoordNeighbour((PuzzleScene.PuzzleDir)d)).Count(b => b != null && b.StayingNode != null && b.StayingNode.Value == value);
		for (int swaps = 0; swaps < 300 && grouped() > 0; swaps++)
		{
			// Only blocks whose node already touches its own colour are chosen, and Random.Range
			// picks one of them.
			List<PuzzleBlockInstance> touched = blocks.Where(b => touching(b, b.StayingNode.Value) > 0).ToList();
			PuzzleBlockInstance a = touched[Random.Range(0, touched.Count)];
			PuzzleBlockInstance b = blocks.Where(o => o.StayingNode.Value != a.StayingNode.Value)
				.OrderBy(o => touching(a, o.StayingNode.Value) + touching(o, a.StayingNode.Value) - touching(o, o.StayingNode.Value) + Random.value).First();
			a.SwitchNodeToBlock(b);
			// Waits until the scene is idle and every block holds a node again before measuring
			// groups.
			GameRun.RunUntil(() => scene.IsInIdle() && blocks.All(o => o.StayingNode != null), 3f);
		}
		Assert.Equal(0, grouped());

		// The game itself must reshuffle the board into one with a group and return to idle within
		// 5 seconds, without ending the level.
		Assert.True(GameRun.RunUntil(() => grouped() > 0 && scene.IsInIdle(), 5f));
		Assert.Equal(GameMain.GameState.Running, game.State);
	}

	const int hammerId = 401;

	/// <summary>Plays level 1 with the hammer unlocked and the given stock of hammers, then puts the player's back.</summary>
	static void WithHammers(int count, System.Action<GameMain, PuzzleItemItem> play)
	{
		// GameRun.Start runs before the managers are read, so the saved values come from the live
		// game.
		GameRun.Start();
		int cleared = UserStatusManager.Instance.GetClearedLevel();
		int hammers = UserItemManager.Instance.GetCount(hammerId);
		// Raising the cleared level to at least the hammer's Rarity unlocks the hammer, and a
		// higher saved level is never lowered.
		UserStatusManager.Instance.SetClearedLevel(System.Math.Max(cleared, GameItemManager.Instance.GetItem(hammerId).Rarity));
		// All existing hammers are removed before count is added, so the stock is exactly count.
		UserItemManager.Instance.TryRemoveItem(hammerId, hammers);
		UserItemManager.Instance.AddItem(hammerId, count);
		try
		{
			GameMain game = Board.StartLevel(1);
			// The hammer button is the PuzzleItemItem whose object is named Hammer.
			play(game, Object.FindObjectsOfType<PuzzleItemItem>().First(i => i.name == "Hammer"));
		}
		finally
		{
			UserStatusManager.Instance.SetClearedLevel(cleared);
			// Whatever stock the test left, bought or spent, is cleared before the saved count is
			// added back.
			UserItemManager.Instance.TryRemoveItem(hammerId, UserItemManager.Instance.GetCount(hammerId));
			UserItemManager.Instance.AddItem(hammerId, hammers);
		}
	}

	[Fact]
	public void HammerButtonThenATapOnANodePopsItAndSpendsAHammer()
	{
		WithHammers(1, (game, hammer) =>
		{
			Board.Tap(hammer.gameObject);
			Assert.True(game.IsPicking());
			// A node still settling takes no hammer, and the pick stays open for another.
			PuzzleNodeInstance popped = null;
			for (int taps = 0; taps < 5 && game.IsPicking(); taps++)
			{
				// Indexing by the loop counter taps a different node on each retry. The variable
				// popped always holds the last node tapped.
				popped = Board.Nodes(PuzzleNodeInstance.NodeType.Normal)[taps].NodeInstance;
				Board.Tap(popped.SceneNode.gameObject);
			}

			Assert.True(GameRun.RunUntil(() => popped.SceneNode == null && game.CanPlayerClick(), 5f));
			Assert.False(game.IsPicking());
			// The stock of 1 falls to 0 only when the hammer actually pops a piece.
			Assert.Equal(0, UserItemManager.Instance.GetCount(hammerId));
		});
	}

	[Fact]
	public void HammerTappedAgainCancelsThePickAndSpendsNothing()
	{
		WithHammers(1, (game, hammer) =>
		{
			Board.Tap(hammer.gameObject);
			Assert.True(game.IsPicking());

			Board.Tap(hammer.gameObject);
			Assert.False(game.IsPicking());
			Assert.Equal(1, UserItemManager.Instance.GetCount(hammerId));
		});
	}

	[Fact]
	public void HammerOutOfStockOpensItsShopWhereDiamondsBuyThreeAndThePickStarts()
	{
		WithHammers(0, (game, hammer) =>
		{
			// Adding exactly the hammer's Value of item 1 guarantees one purchase is affordable.
			UserItemManager.Instance.AddItem(1, GameItemManager.Instance.GetItem(hammerId).Value);
			int diamonds = UserItemManager.Instance.GetCount(1);
			Board.Tap(hammer.gameObject);
			Assert.True(game.battleItemView.gameObject.activeInHierarchy);

			Board.Tap(game.battleItemView.transform.Find("enterAnimation/Buy").gameObject);
			// From a stock of 0, the purchase must leave 3 hammers.
			Assert.Equal(3, UserItemManager.Instance.GetCount(hammerId));
			Assert.Equal(diamonds - GameItemManager.Instance.GetItem(hammerId).Value, UserItemManager.Instance.GetCount(1));
			// After buying, the shop closes and the hammer's pick starts without another tap.
			Assert.True(GameRun.RunUntil(() => !game.battleItemView.gameObject.activeInHierarchy && game.IsPicking(), 5f));
		});
	}

	[Fact]
	public void PlusMovesButtonGivesFiveMovesAndTheHammerStillPicksAfterIt()
	{
		WithHammers(1, (game, hammer) =>
		{
			int moves = game.Level.GetLimitCounter(GameMain.LimitType.Move);

			Board.Tap(GameObject.Find("GameMain/puzzleHub/PlusSteps"));
			// The counter is read back right after the tap, with no frames run in between.
			Assert.Equal(moves + 5, game.Level.GetLimitCounter(GameMain.LimitType.Move));
			Board.Tap(hammer.gameObject);
			Assert.True(game.IsPicking(), "the hammer did not start its pick after +moves");
		});
	}

	[Fact]
	public void ShuffleButtonMovesTheBoardsNodes()
	{
		GameMain game = Board.StartLevel(1);
		// Records each node's block before the shuffle; the assertion runs straight after the tap,
		// with no frames run in between.
		Dictionary<PuzzleNodeInstance, PuzzleBlockInstance> at = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).ToDictionary(n => n.NodeInstance, n => n.NodeInstance.StayingBlock);

		Board.Tap(GameObject.Find("GameMain/puzzleHub/Shuffle"));
		Assert.True(at.Count(p => p.Key.StayingBlock != p.Value) > 1);
	}

	const int petId = 1;
	const int paintingPetId = 2;

	/// <summary>Plays level 1 with the pet chosen, then puts the player's choice back.</summary>
	static void WithPet(System.Action<GameMain, PuzzleMonster> play, int petId = petId)
	{
		GameRun.Start();
		long chosen = UserStatusManager.Instance.GetLastUsedCharId();
		string prefab = GameLevelManager.Instance.PetPrefeb;
		// Both the saved pet id and the pet prefab name are set, and both are restored in the
		// finally block.
		UserStatusManager.Instance.SetLastUsedCharId(petId);
		GameLevelManager.Instance.PetPrefeb = GameSkillManager.Instance.GetCharPrefabNameById(petId);
		try
		{
			GameMain game = Board.StartLevel(1);
			Assert.NotNull(game.GetScene().GetAlly());
			play(game, game.GetScene().GetAlly());
		}
		finally
		{
			UserStatusManager.Instance.SetLastUsedCharId(chosen);
			GameLevelManager.Instance.PetPrefeb = prefab;
		}
	}

	[Fact]
	public void ChosenPetChargesFromPopsOfItsColours()
	{
		WithPet((game, pet) =>
		{
			// A colour's index in this array is its bit in the pet's EnergyFrom mask. For example,
			// Blue is at index 3, so it needs bit 1<<3 = 8.
			PuzzleNodeInstance.NodeValue[] bits = { PuzzleNodeInstance.NodeValue.Red, PuzzleNodeInstance.NodeValue.Yellow, PuzzleNodeInstance.NodeValue.Green,
				PuzzleNodeInstance.NodeValue.Blue, PuzzleNodeInstance.NodeValue.Purple, PuzzleNodeInstance.NodeValue.Orange };
			int energyFrom = GameSkillManager.Instance.LoadAlly(petId).EnergyFrom;
			Assert.Equal(0f, pet.GetMp());

			// A group still settling does not pop, so another is tapped.
			for (int taps = 0; taps < 15 && pet.GetMp() == 0; taps++)
			{
				// Only groups of 2 to 4 are tapped, so the pop makes no power-up.
				List<GamePuzzleNode> groups = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(n => GroupSize(n) > 1 && GroupSize(n) < 5).ToList();
				// A group whose colour bit is set in EnergyFrom is preferred. If there is none,
				// the first group is used, and First throws when no group qualifies.
				GamePuzzleNode ofItsColours = groups.FirstOrDefault(n => (energyFrom & (1 << System.Array.IndexOf(bits, n.NodeInstance.Value))) != 0) ?? groups.First();
				Board.Tap(ofItsColours.gameObject);
				GameRun.RunUntil(() => pet.GetMp() > 0, 2f);
			}

			Assert.True(pet.GetMp() > 0 && pet.GetSkillChargeRate() > 0);
		});
	}

	/// <summary>Fills the pet's bar (the cheat panel's and the tutorial's way), waits for its ready pose and gives its skill button.</summary>
	static GameObject ChargedSkillButton(GameMain game, PuzzleMonster pet)
	{
		// After the bar is filled, the ready-skill idle pose of the character animation must
		// appear before the button is used. The button is found under AllyCD.
		pet.ForceMaxMP();
		Assert.True(GameRun.RunUntil(() => game.GetComponentInChildren<CharacterAnimControll>().IsInReadySkillIdle(), 5f));
		return game.AllyCD.transform.Find("SkillButton").gameObject;
	}

	[Fact]
	public void ChargedPetsPickIsCancelledByASecondTapAndItsCastOnANodeBlastsPieces()
	{
		WithPet((game, pet) =>
		{
			GameObject skillButton = ChargedSkillButton(game, pet);
			Board.Tap(skillButton);
			Assert.True(game.IsPicking());

			Board.Tap(skillButton);
			Assert.False(game.IsPicking());
			// A cancelled pick keeps the charge.
			Assert.True(pet.GetMp() > 0);

			// The test waits for the ready pose again before casting.
			Assert.True(GameRun.RunUntil(() => game.GetComponentInChildren<CharacterAnimControll>().IsInReadySkillIdle(), 5f));
			List<PuzzleNodeInstance> before = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Select(n => n.NodeInstance).ToList();
			Board.Tap(skillButton);
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).First().gameObject);
			// The cast must empty the bar and pop at least 3 snapshot pieces.
			Assert.True(GameRun.RunUntil(() => pet.GetMp() == 0 && before.Count(n => n.SceneNode == null) >= 3, 5f));
			Assert.False(game.IsPicking());
		});
	}

	[Fact]
	public void PaintingPetRepaintsThePickedPieceInTheColourPickedOnThePalette()
	{
		WithPet((game, pet) =>
		{
			GameObject skillButton = ChargedSkillButton(game, pet);
			Board.Tap(skillButton);
			// A non-red piece is chosen so that repainting it red is visible. The block is kept
			// rather than the node, and the assertion reads whichever node stays on it.
			PuzzleBlock block = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).First(n => n.NodeInstance.Value != PuzzleNodeInstance.NodeValue.Red).NodeInstance.StayingBlock;
			Board.Tap(block.StayingNode.SceneNode.gameObject);
			Assert.True(game.UIPallete.gameObject.activeSelf, "the palette did not open");

			Board.Tap(game.UIPallete.transform.Find("bottom/Red").gameObject);
			Assert.True(GameRun.RunUntil(() => pet.GetMp() == 0 && block.StayingNode.Value == PuzzleNodeInstance.NodeValue.Red, 5f), "the piece was not repainted");
			Assert.False(game.IsPicking());
		}, paintingPetId);
	}

	/// <summary>Pets 4..8 cast a skill each of its own kind on a picked piece (pet 3 blasts at random as pet 1 does); each case checks its board change.</summary>
	[Theory]
	[InlineData(4)] // bombing: the picked piece and its neighbours pop
	[InlineData(5)] // combo: pieces with no neighbour of their colour turn into combos
	[InlineData(6)] // shuffling: the pieces swap cells, none pops
	[InlineData(7)] // random colouring: five pieces turn red
	[InlineData(8)] // rocketing: the picked piece turns into a rocket
	public void EachPetsSkillChangesTheBoardInItsOwnWay(int pet)
	{
		WithPet((game, ally) =>
		{
			GameObject skillButton = ChargedSkillButton(game, ally);
			// Maps each block to the node it held before the cast; the checks below compare
			// against this map.
			Dictionary<PuzzleBlock, PuzzleNodeInstance> was = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).ToDictionary(n => n.NodeInstance.StayingBlock as PuzzleBlock, n => n.NodeInstance);
			System.Func<int> combos = () => was.Keys.Count(b => b.StayingNode != null && b.StayingNode.IsComboNode());
			System.Func<int> reds = () => was.Keys.Count(b => b.StayingNode != null && b.StayingNode.Value == PuzzleNodeInstance.NodeValue.Red);
			int combosBefore = combos(), redsBefore = reds();
			// The picked piece is one that is not already a combo.
			PuzzleNodeInstance picked = was.Values.First(n => !n.IsComboNode());
			// Each case waits for its skill's board change; the default case covers pet 8 and
			// expects a new item on the board.
			System.Func<bool> changed = pet switch
			{
				4 => () => picked.SceneNode == null && was.Values.Count(n => n.SceneNode == null) >= 4,
				5 => () => combos() > combosBefore,
				6 => () => was.Values.All(n => n.SceneNode != null) && was.Count(p => p.Value.StayingBlock != p.Key) > 1,
				7 => () => reds() >= redsBefore + 5,
				_ => () => Board.Nodes(PuzzleNodeInstance.NodeType.Item).Count > 0,
			};

			Board.Tap(skillButton);
			Board.Tap(picked.SceneNode.gameObject);
			// The bar must empty and the board must change within 5 seconds, and afterwards no
			// pick may remain open.
			Assert.True(GameRun.RunUntil(() => ally.GetMp() == 0 && changed(), 5f));
			Assert.False(game.IsPicking());
		}, pet);
	}
}
