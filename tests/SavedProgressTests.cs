/*
 * Checks that progress written through the save-backed managers returns after a restart, that item
 * counts persist, that a new player starts with the given items, that lives refill as the clock
 * moves, and that a new day resets the daily state. RestartManagers has GameRun forget the four
 * manager singletons, so their next use starts them afresh on the same data folder. Tests that
 * shift UnbiasedTime.Offset or point the data folder elsewhere put it back in finally.
 */
using System;
using System.IO;
using Xunit;

public class SavedProgressTests
{
	/// <summary>Starts the save-backed managers afresh, as a new start of the game does, on the same folder.</summary>
	static void RestartManagers()
	{
		// All four are forgotten together, so no manager keeps state in memory that the others
		// reload from disk.
		GameRun.Forget(typeof(UserStatusManager));
		GameRun.Forget(typeof(UserItemManager));
		GameRun.Forget(typeof(UserDataManager));
		GameRun.Forget(typeof(UserSocialManager));
	}

	[Fact]
	public void ProgressChangedThroughTheManagersComesBackOnTheNextStart()
	{
		GameRun.Start();
		UserStatusManager.Instance.SetName("K42");
		UserDataManager.Instance.LevelDataSave.SetLevelStarNum(2, 3);
		UserDataManager.Instance.LevelDataSave.SetLevelScores(2, 4321);
		UserDataManager.Instance.ProfilesSave.Lang = "French";
		// Profiles and social data are saved with explicit calls here. The name and the level data
		// are expected back without such a call.
		UserDataManager.Instance.SaveProfiles();
		UserSocialManager.Instance.SocialSave.SetAddFriends("friend-7");
		UserSocialManager.Instance.SaveData();

		RestartManagers();

		Assert.Equal("K42", UserStatusManager.Instance.GetName());
		Assert.Equal(3, UserDataManager.Instance.LevelDataSave.GetLevelStarNum(2));
		Assert.Equal(4321, UserDataManager.Instance.LevelDataSave.GetLevelScores(2));
		Assert.Equal("French", UserDataManager.Instance.ProfilesSave.Lang);
		Assert.Contains(UserSocialManager.Instance.SocialSave.AddFriends, m => m.FriendUDID == "friend-7");
		UserCacheData cache = new UserCacheData();
		cache.Load();
		// After the save, the cache records version 1 for the data entry.
		Assert.Equal(1, cache.GetMaxVersionNumber("data"));
	}

	[Fact]
	public void ItemsBoughtAndSpentAreSavedAndANewPlayerStartsWithTheGivenItems()
	{
		GameRun.Start();
		int hammers = UserItemManager.Instance.GetCount(UserItemManager.hammerId);
		UserItemManager.Instance.AddItem(UserItemManager.hammerId, 3);
		Assert.True(UserItemManager.Instance.TryRemoveItem(UserItemManager.hammerId, 1));
		// Removing more than is held fails. After adding 3 and removing 1 the count is hammers +
		// 2, one short of the hammers + 3 requested.
		Assert.False(UserItemManager.Instance.TryRemoveItem(UserItemManager.hammerId, hammers + 3));

		RestartManagers();
		Assert.Equal(hammers + 2, UserItemManager.Instance.GetCount(UserItemManager.hammerId));

		string folder = GameRun.DataDir;
		// Points the data folder at a new, empty temp folder, so the restarted managers meet a new
		// player.
		string newPlayer = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", newPlayer);
		try
		{
			RestartManagers();
			// A new player starts with 5 stamina, 5000 gold and 25 diamonds.
			Assert.Equal(5, UserItemManager.Instance.GetCount(UserItemManager.staminaId));
			Assert.Equal(5000, UserItemManager.Instance.GetCount(UserItemManager.goldId));
			Assert.Equal(25, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		}
		finally
		{
			// Restores the folder and restarts the managers again, so later tests use the original
			// save.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
			RestartManagers();
		}
	}

	[Fact]
	public void LivesRefillAsTheClockMovesAndUnlimitedLivesStack()
	{
		GameRun.Start();
		int limit = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.StaminaLimit).Value;
		int minutes = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.StaminaRecover).Value;
		int perPeriod = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.StaminaRecoverNum).Value;
		// Empties stamina and resets the refill tick, so the refill is counted from now.
		UserItemManager.Instance.TryRemoveItem(UserItemManager.staminaId, UserItemManager.Instance.GetCount(UserItemManager.staminaId));
		UserStatusManager.Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
		try
		{
			// Moving the clock one minute past a recover period should add perPeriod lives, capped
			// at the limit. For example, a limit of 5 and 1 per period gives a count of 1.
			UnbiasedTime.Offset += TimeSpan.FromMinutes(minutes + 1);
			GameRun.Run(2f);
			Assert.Equal(Math.Min(limit, perPeriod), UserItemManager.Instance.GetCount(UserItemManager.staminaId));

			DateTime start = UnbiasedTime.Instance.Now();
			// Unlimited time stacks. 30 and 45 minutes give about 75 minutes from now, hence the
			// window of 74 to 76 minutes.
			UserStatusManager.Instance.AddUnlimited(30);
			UserStatusManager.Instance.AddUnlimited(45);
			RestartManagers();
			Assert.True(UserStatusManager.Instance.HaveUnlimitedStamina());
			Assert.InRange(new DateTime(UserStatusManager.Instance.GetUnlimitedStaminaTicks()) - start, TimeSpan.FromMinutes(74), TimeSpan.FromMinutes(76));
			// With unlimited lives active after the restart, the stamina count reads as the full
			// limit.
			Assert.Equal(limit, UserItemManager.Instance.GetCount(UserItemManager.staminaId));
		}
		finally
		{
			UnbiasedTime.Offset = TimeSpan.Zero;
		}
	}

	[Fact]
	public void ANewDayResetsTheDailyStateAndCountsTheLoginStreak()
	{
		GameRun.Start();
		// Six seconds of frames let the start's daily checks run before the day is changed.
		GameRun.Run(6f);
		UserStatusManager.Instance.SetFailTimeToday(4);
		int streak = UserStatusManager.Instance.GetConsecutiveLogin();
		try
		{
			// One day later the fail count returns to 0, the login streak grows by one, and the
			// current day is set to today's day of the month.
			UnbiasedTime.Offset += TimeSpan.FromDays(1);
			GameRun.Run(6f);
			Assert.Equal(0, UserStatusManager.Instance.GetFailTimeToday());
			Assert.Equal(streak + 1, UserStatusManager.Instance.GetConsecutiveLogin());
			Assert.Equal(UnbiasedTime.Instance.Now().Day, UserStatusManager.Instance.GetCurrentDay());
		}
		finally
		{
			UnbiasedTime.Offset = TimeSpan.Zero;
		}
	}
}
