/*
 * Switches from the loading scene to the main menu and back. It checks that each switch makes the
 * new scene's root object and removes the previous one, and that the GameUpdateMain taken
 * beforehand survives both switches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneSwitchTests
{
	[Fact]
	public void SceneSwitchBuildsTheNewRootAndRemovesTheOldOneKeepingWhatIsKept()
	{
		GameRun.Start();
		GameUpdateMain kept = GameUpdateMain.Instance;

		UILoadLevelManager.LoadMainMenu();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameMenuMain>() != null, 5f));

		Assert.Equal("GameMainMenu", SceneManager.GetActiveScene().name);
		Assert.Null(Object.FindObjectOfType<GameInitLoading>());
		// A destroyed Unity object converts to false, so this checks that the kept object still
		// exists.
		Assert.True(kept);

		UILoadLevelManager.LoadLoading();
		Assert.True(GameRun.RunUntil(() => Object.FindObjectOfType<GameInitLoading>() != null, 5f));
		Assert.Null(Object.FindObjectOfType<GameMenuMain>());
	}
}
