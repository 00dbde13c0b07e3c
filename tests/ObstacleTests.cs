/*
 * Plays levels of the puzzle game in its running scene and checks how each kind of obstacle piece
 * reacts to popped groups, a pet skill or the hammer booster, and how that changes the level's
 * goal counters. The shared helpers find the pieces around a node, pick out tappable groups, tap
 * groups until a goal counter falls, and lend hammers for a test while putting the player's
 * cleared level and hammer count back afterwards. Each test starts a level through
 * Board.StartLevel, reads a counter or a piece count, plays with Board.Tap and GameRun waits, and
 * compares the values from before and after. Every wait has a limit on taps or seconds, so a board
 * that settles slowly is retried instead of blocking the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share no fields, and each one starts its own level through Board.StartLevel.
/// </summary>
public class ObstacleTests
{
	/// <summary>
	/// Yields lazily, so the board is read when the result is enumerated and not when the method is
	/// called.
	/// </summary>
	static IEnumerable<PuzzleNodeInstance> Beside(GamePuzzleNode n)
	{
		// Steps through the enum values from Down up to just before Count, which serves as the end
		// marker and is not a direction itself.
		for (PuzzleScene.PuzzleDir d = PuzzleScene.PuzzleDir.Down; d < PuzzleScene.PuzzleDir.Count; d++)
		{
			PuzzleBlock b = n.NodeInstance.StayingBlock.GetCoordNeighbour(d);
			// A cell on the edge has no neighbour in some directions, and a neighbour cell may be
			// empty, so both cases are skipped instead of yielding null.
			if (b != null && b.StayingNode != null)
				yield return b.StayingNode;
		}
	}

	/// <summary>A node that pops with a same-coloured one beside it.</summary>
	static bool InAGroup(GamePuzzleNode n)
	{
		// Both pieces must be poppable, the neighbour must be a normal node, and the values must
		// match. A red piece beside another red one qualifies, but a red piece with only blue
		// neighbours does not.
		return n.NodeInstance.CanBePopped() && Beside(n).Any(o => o.IsNormalNode() && o.CanBePopped() && o.Value == n.NodeInstance.Value);
	}

	/// <summary>Taps a group that the choice picks until the goal goes down: a settling board may ignore a
	/// tap, and while the board has no such group another is tapped.</summary>
	internal static void TapUntilGoalDrops(GameMain game, GameMain.TargetType goal, Func<GamePuzzleNode, bool> choice)
	{
		// The count read once here is the baseline for both the loop test and the wait, so the
		// loop stops at the first drop below it.
		int left = game.Level.GetTargetCounter(goal);
		// At most ten taps, so a level where the goal never falls still ends and leaves the
		// assertion to the caller.
		for (int taps = 0; taps < 10 && game.Level.GetTargetCounter(goal) == left; taps++)
		{
			// Groups are found again on every pass because each pop and refill rearranges the
			// board.
			List<GamePuzzleNode> groups = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup).ToList();
			// If no group matches the choice, any group is tapped so that a turn still passes and
			// the refill may create a useful one. If there are no groups at all, nothing is tapped
			// and the pass only waits.
			GamePuzzleNode group = groups.FirstOrDefault(choice) ?? groups.FirstOrDefault();
			if (group != null)
				Board.Tap(group.gameObject);
			// The wait returns as soon as the counter falls, or after 3 seconds. Its result is
			// ignored, so callers must check the counter themselves.
			GameRun.RunUntil(() => game.Level.GetTargetCounter(goal) < left, 3f);
		}
	}

	/// <summary>Taps until the goal drops, then waits until the board has lost as many pieces as the goal counted.</summary>
	static void TapUntilGoalDropsAndItsPiecesGo(GameMain game, GameMain.TargetType goal, Func<int> pieces, Func<GamePuzzleNode, bool> choice)
	{
		// Both baselines are read before any tap, so the comparison covers everything that the
		// taps caused.
		int left = game.Level.GetTargetCounter(goal);
		int before = pieces();

		TapUntilGoalDrops(game, goal, choice);

		// A goal of 10 that drops to 8 gives 2, so a board that started with 15 pieces must end
		// with 13.
		int gone = left - game.Level.GetTargetCounter(goal);
		Assert.True(gone > 0);
		// The pieces may stay on the board for a while after the counter has fallen, so the count
		// is polled for up to 3 seconds instead of being compared at once.
		Assert.True(GameRun.RunUntil(() => pieces() == before - gone, 3f));
	}

	/// <summary>Plays with hammers given (the level that lets the hammer in counted as cleared), then takes back what is left.</summary>
	static void WithHammers(int count, Action play)
	{
		// The game is started before the user managers are read or changed.
		GameRun.Start();
		const int hammerId = 401;
		// The starting cleared level and hammer count are kept so that the finally block can put
		// them back.
		int cleared = UserStatusManager.Instance.GetClearedLevel();
		int hammers = UserItemManager.Instance.GetCount(hammerId);
		// Math.Max never lowers the cleared level. It raises it to the hammer item's Rarity only
		// when it is below that value.
		UserStatusManager.Instance.SetClearedLevel(Math.Max(cleared, GameItemManager.Instance.GetItem(hammerId).Rarity));
		UserItemManager.Instance.AddItem(hammerId, count);
		try
		{
			// The action usually starts its own level, so the lent hammers and the changed level
			// are in place before that level loads.
			play();
		}
		finally
		{
			// Runs even when an assertion inside the action throws, so a failing test leaves the
			// user state as it found it.
			UserStatusManager.Instance.SetClearedLevel(cleared);
			// Removes only the growth since the start. With 2 hammers owned and 1 lent, 3 - 2 = 1
			// is removed if the lent hammer went unused, and 2 - 2 = 0 if it was used.
			UserItemManager.Instance.TryRemoveItem(hammerId, UserItemManager.Instance.GetCount(hammerId) - hammers);
		}
	}

	/// <summary>Takes the hammer and brings it down on the node.</summary>
	static void Hammer(GameMain game, GameObject node)
	{
		// Waits until the board accepts input, because a booster tap while pieces are still moving
		// may be ignored.
		GameRun.RunUntil(() => game.CanPlayerClick(), 3f);
		// The booster button is found by its object name. First throws when no such button exists,
		// which fails the test.
		Board.Tap(UnityEngine.Object.FindObjectsOfType<PuzzleItemItem>().First(i => i.name == "Hammer").gameObject);
		// The node is tapped again while IsPicking still reports true, up to five times, so a tap
		// that was not taken gets another try.
		for (int taps = 0; taps < 5 && game.IsPicking(); taps++)
			Board.Tap(node);
	}

	/// <summary>
	/// Each row gives a level, the goal that its cover counts toward, and the status state that
	/// marks the cover.
	/// </summary>
	[Theory]
	[InlineData(12, GameMain.TargetType.Ice, PuzzleNodeInstance.NodeState.Fence)]
	[InlineData(18, GameMain.TargetType.Honey, PuzzleNodeInstance.NodeState.Honey)]
	[InlineData(3, GameMain.TargetType.Jam, PuzzleNodeInstance.NodeState.Jam)]
	public void CoverOnAPieceBreaksWhenAGroupBesideItPopsAndCountsTowardItsGoal(int level, GameMain.TargetType goal, PuzzleNodeInstance.NodeState cover)
	{
		GameMain game = Board.StartLevel(level);
		int left = game.Level.GetTargetCounter(goal);
		// A node counts as covered when any of its statuses has the cover's state and is not dead.
		Func<PuzzleNodeInstance, bool> covered = n => n.PuzzleStatus.Any(s => s.State == cover && !s.IsDead());
		// Only scene nodes that still have an instance standing in a cell are counted, so nodes in
		// the middle of leaving are skipped.
		Func<int> coveredCount = () => UnityEngine.Object.FindObjectsOfType<GamePuzzleNode>().Count(n => n.NodeInstance != null && n.NodeInstance.StayingBlock != null && covered(n.NodeInstance));
		int before = coveredCount();
		// The level must start with some cover, otherwise the test would have nothing to break.
		Assert.True(before > 0);

		// Prefers a group with a covered node beside it, so that the pop can reach the cover.
		TapUntilGoalDrops(game, goal, n => Beside(n).Any(covered));

		int broken = left - game.Level.GetTargetCounter(goal);
		Assert.True(broken > 0);
		// Each step down in the goal must match exactly one cover gone. With 6 covers at the start
		// and the goal falling from 12 to 10, 4 must remain.
		Assert.Equal(before - broken, coveredCount());
	}

	/// <summary>A pet's blast takes a jam box's jam but, however often it hits, leaves the box for its group,
	/// which pops once both boxes' jam is gone.</summary>
	[Fact]
	public void SkillBlastOverAJamBoxTwiceLeavesItAndItsGroupPopsOnceNoBoxHasJam()
	{
		GameMain game = Board.StartLevel(3);
		// Takes the first box group with more than one box. ToList makes a separate list, so the
		// later checks see the same boxes even after they leave the board.
		List<PuzzleNodeJamBox> group = game.GetScene().BoxDic.Values.First(g => g.Count > 1).ToList();
		// Any normal node serves as the skill's trigger, since only the targeted cell matters
		// here.
		PuzzleNodeInstance trigger = Board.Nodes(PuzzleNodeInstance.NodeType.Normal)[0].NodeInstance;
		Action<PuzzleNodeJamBox> blast = box =>
		{
			GameRun.RunUntil(() => game.CanPlayerClick(), 3f);
			// The skill is built on the box's own cell and popped directly, without a tap on the
			// board.
			new PuzzlePopGroupSkill(trigger, new List<PuzzleBlockInstance> { (PuzzleBlockInstance)box.StayingBlock }).Pop();
		};

		// Blasts the first box until its jam is gone, at most five times.
		for (int hits = 0; hits < 5 && group[0].HaveJam(); hits++)
			blast(group[0]);
		// One more blast after the jam is gone checks that a further hit does not remove the box.
		blast(group[0]);
		GameRun.Run(0.5f);
		Assert.False(group[0].HaveJam());
		// The box still stands in a cell, so its group has not popped while another box still has
		// jam.
		Assert.NotNull(group[0].StayingBlock);

		// Clears the jam of the remaining boxes. Once no box has jam, the whole group should leave
		// its cells.
		foreach (PuzzleNodeJamBox box in group.Skip(1))
			for (int hits = 0; hits < 5 && box.HaveJam(); hits++)
				blast(box);
		Assert.True(GameRun.RunUntil(() => group.All(b => b.StayingBlock == null), 3f));
	}

	[Fact]
	public void DirtUnderAPoppedGroupIsClearedAndCountsTowardItsGoal()
	{
		GameMain game = Board.StartLevel(22);
		// Counts the dirt objects in the scene, and prefers a group whose cell still has hit
		// points left.
		TapUntilGoalDropsAndItsPiecesGo(game, GameMain.TargetType.Dirty, () => UnityEngine.Object.FindObjectsOfType<GamePuzzleDirty>().Length,
			n => n.NodeInstance.StayingBlock.HitPoint > 0);
	}

	/// <summary>An egg, a pop-to-combo piece or a coloured piece (balloon, cake: by a group of its colour) breaks at a pop beside it; an elephant (level 8) takes two, an owl (level 9) two in turns one after another.</summary>
	[Theory]
	[InlineData(20, GameMain.TargetType.Egg, PuzzleNodeInstance.NodeType.PopByNeighbour)]
	[InlineData(5, GameMain.TargetType.ColorBalloon, PuzzleNodeInstance.NodeType.PopByNeighbour)]
	[InlineData(21, GameMain.TargetType.ColoredCake, PuzzleNodeInstance.NodeType.LockedColored)]
	[InlineData(23, GameMain.TargetType.WrappedCombo, PuzzleNodeInstance.NodeType.PopToCombo)]
	[InlineData(8, GameMain.TargetType.Elephant, PuzzleNodeInstance.NodeType.Elephant)]
	[InlineData(9, GameMain.TargetType.Owl, PuzzleNodeInstance.NodeType.Owl)]
	public void PieceBreaksWhenGroupsBesideItPopAndCountsTowardItsGoal(int level, GameMain.TargetType target, PuzzleNodeInstance.NodeType type)
	{
		GameMain game = Board.StartLevel(level);
		// Counted again on every call, so it follows the board as pieces break.
		Func<int> pieces = () => Board.Nodes(type).Count;
		Assert.True(pieces() > 0);

		// A group qualifies when a piece of the type stands beside it and that piece's Value is
		// None or matches the group's. A red group beside a red balloon qualifies, a red group
		// beside a blue one does not, and any group beside a colourless egg does.
		TapUntilGoalDropsAndItsPiecesGo(game, target, pieces, n => Beside(n).Any(o => o.Type == type
			&& (o.Value == PuzzleNodeInstance.NodeValue.None || o.Value == n.NodeInstance.Value)));
	}

	[Theory]
	[InlineData(26, PuzzleNodeInstance.NodeType.LockedNone, GameMain.TargetType.Cake)]
	[InlineData(21, PuzzleNodeInstance.NodeType.Calabash, GameMain.TargetType.Calabash)]
	[InlineData(24, PuzzleNodeInstance.NodeType.PropBlocker, GameMain.TargetType.PropBlocker)]
	[InlineData(24, PuzzleNodeInstance.NodeType.DropCake, GameMain.TargetType.DropCake)]
	public void CakeTakesAHitPerPopOfItsColourBesideItAndCountsTowardItsGoalWhenEaten(int level, PuzzleNodeInstance.NodeType piece, GameMain.TargetType target)
	{
		GameMain game = Board.StartLevel(level);
		int goal = game.Level.GetTargetCounter(target);
		Func<List<GamePuzzleNode>> cakes = () => Board.Nodes(piece);
		// The total hit points of all these pieces at the start, used as the ceiling for the final
		// check.
		int hits = cakes().Sum(c => c.NodeInstance.HitPoint);
		Assert.True(hits > 0);

		TapUntilGoalDrops(game, target, n => Beside(n).Any(o => o.Type == piece
			&& (o.Value == PuzzleNodeInstance.NodeValue.None || o.Value == n.NodeInstance.Value)));

		int eaten = goal - game.Level.GetTargetCounter(target);
		Assert.True(eaten > 0);
		// Each eaten piece accounts for at least two lost hit points. With a total of 12 and one
		// piece eaten, at most 10 may remain. Hits on pieces that are not yet eaten only lower the
		// sum further, which is why the check uses <=.
		Assert.True(cakes().Sum(c => c.NodeInstance.HitPoint) <= hits - 2 * eaten);
	}

	/// <summary>Level 28 starts with chocolate; level 3's ice hole, which nothing breaks, spreads it.</summary>
	[Theory]
	[InlineData(28)]
	[InlineData(3)]
	public void ChocolateSpreadsAfterATurnThatLeavesItAndABesidePopBreaksItForItsGoal(int level)
	{
		GameMain game = Board.StartLevel(level);
		Func<int> chocolate = () => Board.Nodes(PuzzleNodeInstance.NodeType.LockedExpanding).Count;
		Func<GamePuzzleNode, bool> besideChocolate = n => Beside(n).Any(o => o.Type == PuzzleNodeInstance.NodeType.LockedExpanding);
		// The chocolate count at the start. Spreading must raise it above this value.
		int before = chocolate();

		// A turn that pops none of it lets it spread to a neighbour.
		for (int taps = 0; taps < 5 && chocolate() <= before; taps++)
		{
			// Taps a group with no chocolate beside it, so that the turn leaves the chocolate
			// alone. First throws if every group is beside chocolate.
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup).First(n => !besideChocolate(n)).gameObject);
			GameRun.RunUntil(() => chocolate() > before, 3f);
		}
		Assert.True(chocolate() > before, "the chocolate did not spread");

		int goal = game.Level.GetTargetCounter(GameMain.TargetType.Chocolate);
		// Then only groups beside the chocolate are preferred, so that a pop can break it.
		TapUntilGoalDrops(game, GameMain.TargetType.Chocolate, besideChocolate);
		Assert.True(game.Level.GetTargetCounter(GameMain.TargetType.Chocolate) < goal);
	}

	/// <summary>A pig, amber, a locked pig (level 6) or a universal piece (level 4): only boosters and power-ups break it.</summary>
	[Theory]
	[InlineData(30, PuzzleNodeInstance.NodeType.PoppenByItem, GameMain.TargetType.Pig)]
	[InlineData(6, PuzzleNodeInstance.NodeType.Amber, GameMain.TargetType.Amber)]
	[InlineData(6, PuzzleNodeInstance.NodeType.PoppenByItemLocked, GameMain.TargetType.LockedPig)]
	[InlineData(4, PuzzleNodeInstance.NodeType.Universal, GameMain.TargetType.AutoUniversal)]
	public void PigOrAmberStandsAPopBesideItButTheHammerBreaksItForItsGoal(int level, PuzzleNodeInstance.NodeType piece, GameMain.TargetType target)
	{
		// Only one hammer is lent, and it is used on the piece at the end of the test.
		WithHammers(1, () =>
		{
			GameMain game = Board.StartLevel(level);
			Func<List<GamePuzzleNode>> pieces = () => Board.Nodes(piece);
			int before = pieces().Count;
			int goal = game.Level.GetTargetCounter(target);
			Func<GamePuzzleNode, bool> beside = n => Beside(n).Any(o => o.Type == piece);
			// Taps a group beside the piece if there is one, otherwise any group, so a turn passes
			// either way.
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup).FirstOrDefault(beside)?.gameObject
				?? Board.Nodes(PuzzleNodeInstance.NodeType.Normal).First(InAGroup).gameObject);
			GameRun.Run(2f);
			// After two seconds the number of pieces is unchanged, which shows that the pop did
			// not break any.
			Assert.Equal(before, pieces().Count);

			// Hammers the first piece of the type that is found.
			Hammer(game, pieces().First().gameObject);
			Assert.True(GameRun.RunUntil(() => game.Level.GetTargetCounter(target) < goal, 5f), "the hammer did not break it");
			// Exactly one piece is gone, so the hammer broke only the piece it hit.
			Assert.Equal(before - 1, pieces().Count);
		});
	}

	[Fact]
	public void BubbleGeneratorBrokenByTheHammerBlowsBubblesAroundItThatPopsClearForTheirGoal()
	{
		WithHammers(1, () =>
		{
			GameMain game = Board.StartLevel(4);
			Func<int> bubbles = () => UnityEngine.Object.FindObjectsOfType<GamePuzzleDirty>().Length;
			// The level starts with no dirt objects, so every bubble counted afterward came from
			// the generator.
			Assert.Equal(0, bubbles());
			Hammer(game, Board.Nodes(PuzzleNodeInstance.NodeType.BubbleGenerator).First().gameObject);
			// Expects exactly nine bubbles within 5 seconds, and the failure message gives the
			// number that was found.
			Assert.True(GameRun.RunUntil(() => bubbles() == 9, 5f), "the generator blew " + bubbles() + " bubbles");
			// The generator is still on the board after the hammer hit.
			Assert.Single(Board.Nodes(PuzzleNodeInstance.NodeType.BubbleGenerator));

			int goal = game.Level.GetTargetCounter(GameMain.TargetType.Dirty);
			// Prefers groups whose cells still have hit points, so that the pop clears bubbles.
			TapUntilGoalDrops(game, GameMain.TargetType.Dirty, n => n.NodeInstance.StayingBlock.HitPoint > 0);
			Assert.True(game.Level.GetTargetCounter(GameMain.TargetType.Dirty) < goal);
		});
	}

	[Fact]
	public void GiftLosesItsWrappingAtAHammerAndTheNextTurnsItIntoItsPowerUp()
	{
		WithHammers(2, () =>
		{
			GameMain game = Board.StartLevel(8);
			PuzzleNodeInstance gift = Board.Nodes(PuzzleNodeInstance.NodeType.Gift).Single().NodeInstance;
			// The gift starts with two hit points, one for each hammer blow that the test makes.
			Assert.Equal(2, gift.HitPoint);
			Hammer(game, gift.SceneNode.gameObject);
			Assert.True(GameRun.RunUntil(() => gift.HitPoint == 1, 3f), "the hammer did not unwrap it");

			// The cell is kept so that the check can look at whatever stands there after the gift
			// is gone.
			PuzzleBlock block = gift.StayingBlock;
			Hammer(game, gift.SceneNode.gameObject);
			// Waits until the cell holds an item node. The second hammer is what turns the gift
			// into it.
			Assert.True(GameRun.RunUntil(() => block.StayingNode != null && block.StayingNode.IsItemNode(), 5f), "the gift left no power-up");
			// The power-up left in the cell must be of the Area3 item type.
			Assert.Equal(PuzzleNodeInstance.ItemType.Area3, ((PuzzleNodeInstance)block.StayingNode).Item);
			Assert.Empty(Board.Nodes(PuzzleNodeInstance.NodeType.Gift));
		});
	}

	[Fact]
	public void BucketFilledByThreeHammersTurnsThreePiecesIntoCombosOfItsColourAndStartsOver()
	{
		WithHammers(3, () =>
		{
			GameMain game = Board.StartLevel(9);
			PuzzleNodeInstance bucket = Board.Nodes(PuzzleNodeInstance.NodeType.Bucket).Single().NodeInstance;
			// Counts the normal nodes that are combos and have the bucket's Value.
			Func<int> combos = () => Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Count(n => n.NodeInstance.IsComboNode() && n.NodeInstance.Value == bucket.Value);
			Assert.Equal(0, combos());
			// Each hammer blow must lower the bucket's hit points in the order 2, 1, 0.
			for (int hits = 1; hits <= 3; hits++)
			{
				Hammer(game, bucket.SceneNode.gameObject);
				Assert.True(GameRun.RunUntil(() => bucket.HitPoint == 3 - hits, 3f), "hit " + hits + " left " + bucket.HitPoint);
			}
			Assert.True(GameRun.RunUntil(() => combos() == 3, 5f), "the bucket made " + combos() + " combos");
			// Once the combos are made the bucket is back at 3 hit points, ready to be filled
			// again.
			Assert.Equal(3, bucket.HitPoint);
		});
	}

	[Fact]
	public void FrozenPieceHitByAPopBesideItWaitsAndPopsItselfAtTheNextTurn()
	{
		GameMain game = Board.StartLevel(6);
		Func<int> frozen = () => Board.Nodes(PuzzleNodeInstance.NodeType.Frozen).Count;
		int before = frozen();
		Assert.True(before > 0);
		// Up to six passes, stopping as soon as a frozen piece is gone.
		for (int taps = 0; taps < 6 && frozen() == before; taps++)
		{
			GameRun.RunUntil(() => game.CanPlayerClick(), 3f);
			List<GamePuzzleNode> groups = Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup).ToList();
			GamePuzzleNode group = groups.FirstOrDefault(n => Beside(n).Any(o => o.Type == PuzzleNodeInstance.NodeType.Frozen));
			// With no group beside a frozen piece, any group is tapped so that the board changes,
			// and the pass ends without waiting.
			if (group == null)
			{
				Board.Tap(groups.First().gameObject);
				continue;
			}
			PuzzleNodeInstance tapped = group.NodeInstance;
			Board.Tap(group.gameObject);
			// The tapped node losing its scene node is the sign that its group popped.
			Assert.True(GameRun.RunUntil(() => tapped.SceneNode == null, 3f), "the group did not pop");
			// Right after the pop the frozen count is unchanged: the frozen piece waits instead of
			// breaking with the pop.
			Assert.Equal(before, frozen());
			// It then has up to 3 seconds to pop itself.
			GameRun.RunUntil(() => frozen() < before, 3f);
		}
		Assert.True(frozen() < before, "no frozen piece popped");
	}

	[Fact]
	public void BlockerHoldsItsCellSoNothingFallsPastItIntoTheCellUnderIt()
	{
		WithHammers(1, () =>
		{
			GameMain game = Board.StartLevel(9);
			PuzzleNodeInstance blocker = Board.Nodes(PuzzleNodeInstance.NodeType.Blocker).Single().NodeInstance;
			PuzzleBlock cell = blocker.StayingBlock;
			// The cell directly below the blocker, whose piece the hammer removes.
			PuzzleBlock under = cell.GetCoordNeighbour(PuzzleScene.PuzzleDir.Down);
			Hammer(game, under.StayingNode.SceneNode.gameObject);
			Assert.True(GameRun.RunUntil(() => under.StayingNode == null, 3f), "the hammer did not pop the piece under it");
			// The board gets two seconds to settle, which would be enough for something to fall
			// into the emptied cell.
			GameRun.Run(2f);
			Assert.Null(under.StayingNode);
			// The blocker is the same instance in the same cell, so it neither moved nor let
			// anything through.
			Assert.Same(blocker, cell.StayingNode);
		});
	}

	[Theory]
	[InlineData(5, PuzzleNodeInstance.NodeType.Balloon, GameMain.TargetType.Balloon)]
	[InlineData(23, PuzzleNodeInstance.NodeType.SnowMan, GameMain.TargetType.SnowMan)]
	[InlineData(25, PuzzleNodeInstance.NodeType.BigRocket, GameMain.TargetType.TargetRocket)]
	public void PieceOverFourCellsTakesAHitPerHammerOnAnyOfThemAndCountsTowardItsGoalWhenBroken(int level, PuzzleNodeInstance.NodeType piece, GameMain.TargetType target)
	{
		WithHammers(4, () =>
		{
			GameMain game = Board.StartLevel(level);
			PuzzleNodeInstance owner = Board.Nodes(piece).Single().NodeInstance;
			// Three invisible nodes fill the piece's other cells, the fourth cell being the one
			// where the owner itself stands.
			List<GamePuzzleNode> cells = Board.Nodes(PuzzleNodeInstance.NodeType.Invisible);
			Assert.Equal(3, cells.Count);
			// The cells are kept so that the refill can be checked after the invisible nodes are
			// gone.
			List<PuzzleBlock> blocks = cells.Select(c => (PuzzleBlock)c.NodeInstance.StayingBlock).ToList();
			int hp = owner.HitPoint;
			int goal = game.Level.GetTargetCounter(target);
			// Hits 1 to hp - 1 land on the invisible cells in the order cells[1], cells[2],
			// cells[0] and so on. With hp 4, the hit points go 3, 2, 1.
			for (int hits = 1; hits < hp; hits++)
			{
				Hammer(game, cells[hits % 3].gameObject);
				Assert.True(GameRun.RunUntil(() => owner.HitPoint == hp - hits, 3f), "hit " + hits + " left " + owner.HitPoint);
			}
			// The goal has not moved while the piece still has a hit point left.
			Assert.Equal(goal, game.Level.GetTargetCounter(target));
			// The last hit is on the owner's own cell.
			Hammer(game, owner.SceneNode.gameObject);
			Assert.True(GameRun.RunUntil(() => game.Level.GetTargetCounter(target) == goal - 1, 5f), "it did not break for its goal");
			// Every one of the former invisible cells must end up holding a real piece.
			Assert.True(GameRun.RunUntil(() => blocks.All(b => b.StayingNode != null && b.StayingNode.Type != PuzzleNodeInstance.NodeType.Invisible), 5f),
				"its cells were not refilled");
		});
	}

	[Fact]
	public void DropComesInFromTheTopAndCountsTowardItsGoalWhenItFallsOutAtTheBottom()
	{
		GameRun.Start();
		const int hammerId = 401;
		int cleared = UserStatusManager.Instance.GetClearedLevel();
		int hammers = UserItemManager.Instance.GetCount(hammerId);
		UserStatusManager.Instance.SetClearedLevel(Math.Max(cleared, GameItemManager.Instance.GetItem(hammerId).Rarity));
		// Twenty hammers are lent, because a hammer is used on every row the drop has to pass.
		UserItemManager.Instance.AddItem(hammerId, 20);
		try
		{
			GameMain game = Board.StartLevel(29);
			int goal = game.Level.GetTargetCounter(GameMain.TargetType.Spice);
			// The first drop on the board, or null while none has come in.
			Func<GamePuzzleNode> drop = () => Board.Nodes(PuzzleNodeInstance.NodeType.DropCollect).FirstOrDefault();
			// The hammer button is looked up only once, before the loop.
			GameObject hammer = UnityEngine.Object.FindObjectsOfType<PuzzleItemItem>().First(i => i.name == "Hammer").gameObject;

			// Groups are popped until a drop comes in; then the hammer clears the piece under it, row by row.
			for (int taps = 0; taps < 80 && game.Level.GetTargetCounter(GameMain.TargetType.Spice) == goal; taps++)
			{
				GameRun.RunUntil(() => game.CanPlayerClick(), 3f);
				GamePuzzleNode falling = drop();
				// With no drop yet, any group is tapped so that new pieces fall in from the top.
				if (falling == null)
				{
					Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).First(InAGroup).gameObject);
					continue;
				}
				PuzzleBlock under = falling.NodeInstance.StayingBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Down);
				// There is no cell below at the bottom edge, and the cell may be empty or its
				// piece still without a scene node. In those cases the test waits a second for the
				// board to move.
				if (under == null || under.StayingNode == null || under.StayingNode.SceneNode == null)
				{
					GameRun.Run(1f);
					continue;
				}
				// The booster is picked first, and the piece under the drop is tapped only if
				// picking mode actually started.
				Board.Tap(hammer);
				if (game.IsPicking())
					Board.Tap(under.StayingNode.SceneNode.gameObject);
			}
			// The message gives the drop's position, the game state and the number of hammers
			// left, to show where the run stopped.
			Assert.True(GameRun.RunUntil(() => game.Level.GetTargetCounter(GameMain.TargetType.Spice) < goal, 5f),
				"no drop fell out: " + (drop() == null ? "none" : drop().NodeInstance.StayingBlock.Coord.ToString()) + " " + game.State + " " + UserItemManager.Instance.GetCount(hammerId));
		}
		finally
		{
			// Puts back the cleared level and the hammer count saved before the level started.
			UserStatusManager.Instance.SetClearedLevel(cleared);
			UserItemManager.Instance.TryRemoveItem(hammerId, UserItemManager.Instance.GetCount(hammerId) - hammers);
		}
	}

	[Fact]
	public void BeltMovesItsPiecesOneCellOnAfterATurn()
	{
		GameMain game = Board.StartLevel(27);
		PuzzleSceneInstance scene = game.GetScene();
		// Looks up a cell by its x and y coordinates.
		Func<int, int, PuzzleBlockInstance> cell = (x, y) => (PuzzleBlockInstance)scene.GetBlockFromCoord(new Vector2(x, y), false);
		// The piece standing at (4,5) before any turn, which the belt is expected to carry.
		PuzzleNodeInstance riding = cell(4, 5).StayingNode;
		Assert.NotNull(riding);

		// A group away from the belt ends the turn; the belt then moves (4,5) on to (5,5).
		for (int taps = 0; taps < 5 && cell(5, 5).StayingNode != riding; taps++)
		{
			// Taps a group in row 2 or lower, or in row 8 or higher, so that no pop touches rows 3
			// to 7.
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup)
				.First(n => n.NodeInstance.StayingBlock.Coord.y < 3 || n.NodeInstance.StayingBlock.Coord.y > 7).gameObject);
			GameRun.RunUntil(() => cell(5, 5).StayingNode == riding, 3f);
		}
		// The very same piece instance now stands at (5,5).
		Assert.Same(riding, cell(5, 5).StayingNode);
	}

	[Fact]
	public void MoleComesUpInItsHoleAfterATurnAndPopsBesideItBreakItForItsGoal()
	{
		GameMain game = Board.StartLevel(7);
		Func<List<GamePuzzleNode>> moles = () => Board.Nodes(PuzzleNodeInstance.NodeType.Mole);
		// No mole is on the board at the start. One should come up only after a turn.
		Assert.Empty(moles());

		// Any group will do, since only the passing of a turn matters here.
		Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).First(InAGroup).gameObject);
		Assert.True(GameRun.RunUntil(() => moles().Count > 0, 3f), "no mole came up");

		int goal = game.Level.GetTargetCounter(GameMain.TargetType.Mole);
		// Prefers a group beside a mole, so that its pop can break it.
		TapUntilGoalDrops(game, GameMain.TargetType.Mole, n => Beside(n).Any(o => o.Type == PuzzleNodeInstance.NodeType.Mole));
		Assert.True(game.Level.GetTargetCounter(GameMain.TargetType.Mole) < goal);
	}

	[Fact]
	public void MoleLeftAloneActsAfterSomeTurnsAndGoesBackDownUncaught()
	{
		GameMain game = Board.StartLevel(7);
		int goal = game.Level.GetTargetCounter(GameMain.TargetType.Mole);
		// Always taps a group above row 3, so that no pop comes near the mole.
		Func<GameObject> away = () => Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup).First(n => n.NodeInstance.StayingBlock.Coord.y > 3).gameObject;
		Board.Tap(away());
		Assert.True(GameRun.RunUntil(() => Board.Nodes(PuzzleNodeInstance.NodeType.Mole).Count > 0, 3f), "no mole came up");
		PuzzleNodeInstance mole = Board.Nodes(PuzzleNodeInstance.NodeType.Mole)[0].NodeInstance;
		PuzzleBlock hole = mole.StayingBlock;

		// Up to six turns while the mole still holds its hole.
		for (int taps = 0; taps < 6 && hole.StayingNode == mole; taps++)
		{
			Board.Tap(away());
			GameRun.RunUntil(() => hole.StayingNode != mole, 3f);
		}
		Assert.NotSame(mole, hole.StayingNode);
		// The mole goal is unchanged, so the mole went down without being counted.
		Assert.Equal(goal, game.Level.GetTargetCounter(GameMain.TargetType.Mole));
	}

	[Fact]
	public void LaserTurnsThePlainPiecesInItsLineIntoCombosAfterATurn()
	{
		Board.StartLevel(11);
		// The laser's cell, from which the line is read to the right.
		PuzzleBlock laser = Board.Nodes(PuzzleNodeInstance.NodeType.Laser).Single().NodeInstance.StayingBlock;
		Func<List<PuzzleNode>> line = () =>
		{
			List<PuzzleNode> pieces = new List<PuzzleNode>();
			// Walks to the right up to the edge of the board and collects only the normal pieces.
			for (PuzzleBlock b = laser.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right); b != null; b = b.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right))
				if (b.StayingNode != null && b.StayingNode.IsNormalNode())
					pieces.Add(b.StayingNode);
			return pieces;
		};
		// No piece in the line is a combo before the turn.
		Assert.DoesNotContain(line(), n => n.IsComboNode());

		// Taps a group above row 3 to end a turn.
		Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup).First(n => n.NodeInstance.StayingBlock.Coord.y > 3).gameObject);
		Assert.True(GameRun.RunUntil(() => line().Any(n => n.IsComboNode()), 3f), "the laser did not fire along its line");
	}

	[Fact]
	public void GeneratorSendsOutAPieceForEachCellEmptiedUnderItAndCountsTowardItsGoalWhenSpent()
	{
		GameMain game = Board.StartLevel(14);
		PuzzleNodeInstance generator = Board.Nodes(PuzzleNodeInstance.NodeType.NodeGenerator).Single().NodeInstance;
		// A key that the node factory makes no piece of gives none.
		PuzzleNodeInstance.NodeKey none = new PuzzleNodeInstance.NodeKey();
		none.Prop.Type = PuzzleNodeInstance.NodeType.None;
		// The cell of any normal node will do for this check.
		Assert.Null(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).First().NodeInstance.StayingBlock.GenerateSpecificNode(none));
		int hp = generator.HitPoint, goal = game.Level.GetTargetCounter(GameMain.TargetType.EggHouse);
		int x = generator.StayingBlock.Coord.x;
		// The group nearest its column is tapped: one in the column empties cells under it.
		Action tap = () => Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup)
			.OrderBy(n => Math.Abs(n.NodeInstance.StayingBlock.Coord.x - x)).First().gameObject);

		// Taps until the generator loses its first hit point, at most ten times.
		for (int taps = 0; taps < 10 && generator.HitPoint == hp; taps++)
			tap();
		// Its hit points are between 1 and hp - 1, so it has been hit but is not yet spent.
		Assert.InRange(generator.HitPoint, 1, hp - 1);

		for (int taps = 0; taps < 10 && game.Level.GetTargetCounter(GameMain.TargetType.EggHouse) == goal; taps++)
		{
			tap();
			GameRun.RunUntil(() => game.Level.GetTargetCounter(GameMain.TargetType.EggHouse) < goal, 3f);
		}
		// Exactly one step of the goal, for this single generator.
		Assert.Equal(goal - 1, game.Level.GetTargetCounter(GameMain.TargetType.EggHouse));
		// The spent generator leaves the board within 3 seconds.
		Assert.True(GameRun.RunUntil(() => Board.Nodes(PuzzleNodeInstance.NodeType.NodeGenerator).Count == 0, 3f));
	}

	[Fact]
	public void PortalBringsThePieceAboveItsGapIntoTheColumnBelowOnceACellThereEmpties()
	{
		GameMain game = Board.StartLevel(15);
		PuzzleSceneInstance scene = game.GetScene();
		// (5,6) is the portal's mouth, over the gap at (5,5); its exit is (5,4).
		PuzzleNodeInstance above = ((PuzzleBlockInstance)scene.GetBlockFromCoord(new Vector2(5, 6), false)).StayingNode;
		// The piece counts as through once it stands in column 5 below row 5.
		Func<bool> through = () => above.StayingBlock != null && above.StayingBlock.Coord.x == 5 && above.StayingBlock.Coord.y < 5;

		for (int taps = 0; taps < 5 && !through(); taps++)
		{
			// Only groups below row 5 are candidates. The score is the column distance from 5 plus
			// (4 - y), so a group at (5,4) scores 0 and one at (6,2) scores 1 + 2 = 3. The lowest
			// score is tapped first.
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(n => InAGroup(n) && n.NodeInstance.StayingBlock.Coord.y < 5)
				.OrderBy(n => Math.Abs(n.NodeInstance.StayingBlock.Coord.x - 5) + 4 - n.NodeInstance.StayingBlock.Coord.y).First().gameObject);
			GameRun.RunUntil(through, 3f);
		}
		Assert.True(through());
	}

	[Fact]
	public void AirplaneBesideAPopTakesOffForItsGoalAndFliesToPopAPieceOfAnotherGoal()
	{
		GameMain game = Board.StartLevel(16);
		int goal = game.Level.GetTargetCounter(GameMain.TargetType.Airplane);
		// A snapshot of the aims that were taken before this test's tap, so that a new aim can be
		// told apart.
		List<PuzzleNodeInstance> aimed = GamePuzzleNodeAirplane.occupiedGoalNode.ToList();

		TapUntilGoalDrops(game, GameMain.TargetType.Airplane, n => Beside(n).Any(o => o.Type == PuzzleNodeInstance.NodeType.Airplane));
		Assert.Equal(goal - 1, game.Level.GetTargetCounter(GameMain.TargetType.Airplane));

		PuzzleNodeInstance aim = null;
		// Except picks out a node that was aimed at after the snapshot, and stores it in aim.
		Assert.True(GameRun.RunUntil(() => (aim = GamePuzzleNodeAirplane.occupiedGoalNode.Except(aimed).FirstOrDefault()) != null, 3f), "no plane took off");
		// The plane's target must belong to the Red or the Yellow goal.
		Assert.Contains(game.GetTargetType(aim), new[] { GameMain.TargetType.Red, GameMain.TargetType.Yellow });
		Assert.True(GameRun.RunUntil(() => aim.SceneNode == null, 5f), "the plane's aim was not popped");
	}

	[Fact]
	public void PlantTakesAHitPerTurnFromAPopBesideItsGrowingCellAndCountsTowardItsGoalWhenFullyGrown()
	{
		GameMain game = Board.StartLevel(17);
		PuzzleNodePlant plant = (PuzzleNodePlant)Board.Nodes(PuzzleNodeInstance.NodeType.Plant).Single().NodeInstance;
		int goal = game.Level.GetTargetCounter(GameMain.TargetType.Plant);
		// The history starts with the plant's first hit points, and every later change is added to
		// it.
		List<int> hits = new List<int> { plant.HitPoint };
		// The cell that takes the next hit climbs from the plant's foot, one cell per hit.
		Func<PuzzleNodeInstance> growing = () =>
		{
			PuzzleBlock at = plant.StayingBlock;
			// Climbs GetIndexFromHitPoint() - 1 cells up from the plant's foot to reach the cell
			// that takes the next hit.
			for (int up = 1; up < plant.GetIndexFromHitPoint(); up++)
				at = at.GetCoordNeighbour(PuzzleScene.PuzzleDir.Up);
			return at.StayingNode;
		};

		// The group nearest that cell is tapped: one beside it hits the plant, another moves pieces toward it.
		for (int taps = 0; taps < 20 && plant.HitPoint > 0; taps++)
		{
			PuzzleBlock at = growing().StayingBlock;
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup)
				.OrderBy(n => Math.Abs(n.NodeInstance.StayingBlock.Coord.x - at.Coord.x) + Math.Abs(n.NodeInstance.StayingBlock.Coord.y - at.Coord.y)).First().gameObject);
			GameRun.RunUntil(() => plant.HitPoint != hits.Last(), 3f);
			// Only a change is recorded, so a turn that misses the plant adds nothing.
			if (plant.HitPoint != hits.Last())
				hits.Add(plant.HitPoint);
		}
		// Exactly 4, 3, 2, 1, 0 means one hit per turn, starting from four hit points.
		Assert.Equal(new[] { 4, 3, 2, 1, 0 }, hits);
		Assert.True(GameRun.RunUntil(() => game.Level.GetTargetCounter(GameMain.TargetType.Plant) == goal - 1, 3f));
	}

	[Fact]
	public void MagicBallLightsAtAPopBesideItAndAPopOfItsColourThenClearsItForItsGoal()
	{
		GameMain game = Board.StartLevel(19);
		int goal = game.Level.GetTargetCounter(GameMain.TargetType.MagicBall);
		Func<List<PuzzleNodeInstance>> balls = () => Board.Nodes(PuzzleNodeInstance.NodeType.MagicBall).Select(b => b.NodeInstance).ToList();
		// Every ball starts with two hit points, one for lighting it and one for clearing it.
		Assert.All(balls(), b => Assert.Equal(2, b.HitPoint));
		// A group that hits a ball is tapped: any beside an unlit one, one of its colour beside a lit one;
		// else the group nearest a ball.
		Func<GamePuzzleNode, bool> hits = n => Beside(n).Any(o => o.Type == PuzzleNodeInstance.NodeType.MagicBall && (o.HitPoint == 2 || o.Value == n.NodeInstance.Value));
		// The grid distance from the group to the nearest ball.
		Func<GamePuzzleNode, int> toBall = n => balls().Min(b => Math.Abs(b.StayingBlock.Coord.x - n.NodeInstance.StayingBlock.Coord.x) + Math.Abs(b.StayingBlock.Coord.y - n.NodeInstance.StayingBlock.Coord.y));

		bool lit = false;
		for (int taps = 0; taps < 20 && game.Level.GetTargetCounter(GameMain.TargetType.MagicBall) == goal; taps++)
		{
			// Groups that can hit a ball sort first because true orders above false, and ties go
			// to the group nearest a ball.
			Board.Tap(Board.Nodes(PuzzleNodeInstance.NodeType.Normal).Where(InAGroup).OrderByDescending(hits).ThenBy(toBall).First().gameObject);
			GameRun.RunUntil(() => game.Level.GetTargetCounter(GameMain.TargetType.MagicBall) < goal, 3f);
			// Remembers whether any ball has been lit, since a lit ball may be cleared before the
			// loop ends.
			lit |= balls().Any(b => b.HitPoint == 1);
		}
		Assert.True(lit, "no ball was lit");
		Assert.True(game.Level.GetTargetCounter(GameMain.TargetType.MagicBall) < goal);
		// After the clear, the number of balls left on the board equals the goal counter.
		Assert.True(GameRun.RunUntil(() => balls().Count == game.Level.GetTargetCounter(GameMain.TargetType.MagicBall), 3f));
	}
}
