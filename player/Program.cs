// The host's part of starting the game, as Unity's player does it: registers the scenes (each a root object
// with its script), loads the first one, runs frames paced to the clock, and reads commands from its input:
//   tap <hierarchy path>   pointer down, up and click on that object
//   wait <seconds>         lets the game run
//   screen                 prints the active texts and buttons
//   quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>The camera that every scene has.</summary>
	const string MainCamera = """{"name":"Main Camera","tag":"MainCamera","components":["Camera"]}""";

	/// <summary>A scene's root object named after its script, with the script's field values and the
	/// children that a scene holds beyond the blank placeholders, described as a prefab is.</summary>
	static string Root(string script, string fields = "{}", string children = "[]")
	{
		return $$"""{"name":"{{script}}","components":[{"type":"{{script}}","fields":{{fields}}}],"children":{{children}}}""";
	}

	/// <summary>Each scene by name, with its root objects.</summary>
	static readonly (string scene, string roots)[] Scenes =
	{
		("GameLoading", "[" + MainCamera + "," + Root("GameInitLoading", """
			{"CurrentSceneType":"GameStarting","Pools":[{"prefab":"Pool/PoolBoss"}],
			"prefabs":[{"prefab":"Managers/GameSoundManager"},{"prefab":"Managers/SceneFader"},{"prefab":"Managers/Services"},
				{"prefab":"Managers/AdsUtility"},{"prefab":"Managers/NotificationUtility"}],
			"SpinPrefab":{"prefab":"UI/Menu/SpinView"}}
			""", """
			[{"name":"Content","components":["Animator"]},
			{"name":"JumpToNextScene2","components":["Button"],"children":[{"name":"Text","components":["Text"]}]}]
			""") + "]"),
		("GameMainMenu", "[" + MainCamera + "," + Root("GameMenuMain", """
			{"CurrentSceneType":"GameMainMenu","Pools":[{"prefab":"Pool/PoolBoss"}],"LevelPrefeb":{"prefab":"Pool/GameLevel"},
			"levelSprites":[{},{},{},{}],"levelStars":[{},{},{}]}
			""") + "]"),
		("PuzzleGame", "[" + MainCamera + "," + Root("GameMain", """
			{"CurrentSceneType":"GamePuzzleMain","Pools":[{"prefab":"Pool/PoolBoss"}],"CounterPrefabs":[
				{"prefab":"Puzzle/Counter/CounterRound"},{"prefab":"Puzzle/Counter/CounterSquare"},{"prefab":"Puzzle/Counter/CounterRocket"},
				{"prefab":"Puzzle/Counter/CounterBubble"},{"prefab":"Puzzle/Counter/CounterNone"}]}
			""") + "]"),
		("GameMenuKitchen", "[" + MainCamera + "," + Root("GameKitchenMain") + "]"),
		("GameMenuItemViewer", "[" + MainCamera + "," + Root("GameItemMain") + "]"),
		("GameMenuQuest", "[" + MainCamera + "," + Root("GameQuestMain") + "]"),
		("GameMenuPet", "[" + MainCamera + "," + Root("GamePetMain") + "]"),
		("GameMenuChallenge", "[" + MainCamera + "," + Root("GameChallengeMain") + "]"),
		("GameMenuChapter", "[" + MainCamera + "," + Root("GameChapterMain") + "]"),
		("GameMenuFriend", "[" + MainCamera + "," + Root("GameFriendMain") + "]"),
		("GameMenuMail", "[" + MainCamera + "," + Root("GameMailMain") + "]"),
		("GameMenuShop", "[" + MainCamera + "," + Root("GameShopMain") + "]"),
	};

	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double nextFrame;

	/// <summary>Registers every scene of the game with the engine, as the player's build settings list them.</summary>
	public static void RegisterScenes()
	{
		foreach ((string scene, string roots) in Scenes)
			PlayerLoop.RegisterScene(scene, () => Prefabs.BuildScene(roots));
	}

	static int Main(string[] args)
	{
		RegisterScenes();
		PlayerLoop.LoadSceneNow(Scenes[0].scene);

		BlockingCollection<string> input = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				input.Add(line);
			input.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		while (!PlayerLoop.quitRequested)
		{
			if (input.TryTake(out string command))
				Run(command.Trim());
			else if (input.IsCompleted)
				Application.Quit();
			else
				Frame();
		}
		return 0;
	}

	/// <summary>One frame, paced so that the game's clock keeps up with the real one.</summary>
	static void Frame()
	{
		double wait = nextFrame - clock.Elapsed.TotalSeconds;
		if (wait > 0)
			Thread.Sleep(TimeSpan.FromSeconds(wait));
		nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds - 1) + PlayerLoop.FrameSeconds;
		PlayerLoop.RunFrame();
	}

	static void Run(string command)
	{
		string[] parts = command.Split(new[] { ' ' }, 2);
		string argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0])
		{
			case "":
				break;
			case "wait":
				int frames = (int)Math.Ceiling(float.Parse(argument, CultureInfo.InvariantCulture) / PlayerLoop.FrameSeconds);
				for (int i = 0; i < frames && !PlayerLoop.quitRequested; i++)
					Frame();
				break;
			case "tap":
				GameObject target = GameObject.Find(argument);
				Console.WriteLine(target != null && ExecuteEvents.Tap(target) ? "tapped " + argument : "nothing to tap at " + argument);
				Frame();
				break;
			case "screen":
				Screen();
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: tap <path>, wait <seconds>, screen, quit");
				break;
		}
	}

	/// <summary>Prints every active text and button, by hierarchy path.</summary>
	static void Screen()
	{
		Console.WriteLine("--- " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ---");
		foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
			foreach (Component c in root.GetComponentsInChildren<Component>())
			{
				if (c is Text text && !string.IsNullOrEmpty(text.text))
					Console.WriteLine(PathOf(c.transform) + ": \"" + text.text + "\"");
				else if (c is Button)
					Console.WriteLine("[button] " + PathOf(c.transform));
			}
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
