/*
 * Compares what the game's managers load at start with the raw rows of the "data" bundle's JSON.
 * It also checks that a tuning value takes the override of the group named by the player's install
 * source, and falls back to the value table for an unknown source.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class GameDataTests
{
	/// <summary>The rows of one schema, as the data file in the "data" bundle holds them.</summary>
	static List<JsonElement> Rows(string schema)
	{
		// The path is relative to the test binaries' directory, so the bundle must be copied
		// there.
		string bundle = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Assets/StreamingAssets/AssetBundles/data"));
		JsonElement data = JsonDocument.Parse(bundle).RootElement.GetProperty("gde_data");
		// Each property of gde_data is one row. Its name is ignored; only _gdeSchema selects the
		// rows.
		return data.EnumerateObject().Select(p => p.Value).Where(v => v.GetProperty("_gdeSchema").GetString() == schema).ToList();
	}

	[Fact]
	public void TablesLoadedAtStartGiveEachManagerItsRowsById()
	{
		GameRun.Start();

		foreach (JsonElement row in Rows("Item"))
			Assert.Equal(row.GetProperty("icon").GetString(), GameItemManager.Instance.GetItem(row.GetProperty("id").GetInt32()).Icon);
		foreach (JsonElement row in Rows("Achievement"))
			Assert.Equal(row.GetProperty("type").GetInt32(), ((GameDataAchievement)GameAchievementManager.Instance.AchievementDic[row.GetProperty("id").GetInt32()]).Achievement.Type);
	}

	[Fact]
	public void TuningValueFollowsTheGroupOfThePlayersInstallSource()
	{
		GameRun.Start();
		const int adInterDays = (int)GameValueManager.ValueID.AdInterDays;
		JsonElement paidGroup = Rows("Group").First(g => g.GetProperty("name").GetString() == "Facebook_Installs");
		JsonElement overrides = Rows("ValueGroup").First(g => g.GetProperty("id").GetInt32() == paidGroup.GetProperty("value").GetInt32());
		int tableValue = Rows("value").First(v => v.GetProperty("id").GetInt32() == adInterDays).GetProperty("value").GetInt32();
		string source = UserStatusManager.Instance.GetInstallsSources();
		try
		{
			UserStatusManager.Instance.SetInstallsSources("Facebook_Installs");
			// A ValueGroup row keeps the override for value id n in column value_(n+1). If
			// AdInterDays were 3, this reads value_4.
			Assert.Equal(overrides.GetProperty("value_" + (adInterDays + 1)).GetInt32(), GameValueManager.Instance.GetValue(adInterDays).Value);

			UserStatusManager.Instance.SetInstallsSources("Unknown_Source");
			// A source with no group takes the plain value table's entry.
			Assert.Equal(tableValue, GameValueManager.Instance.GetValue(adInterDays).Value);
		}
		finally
		{
			UserStatusManager.Instance.SetInstallsSources(source);
		}
	}
}
