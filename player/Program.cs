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
	/// <summary>Scene name, root script, and the root's field values as the scene holds them.</summary>
	static readonly (string scene, string script, string fields)[] Scenes =
	{
		("GameLoading", "GameInitLoading", "{\"CurrentSceneType\":\"GameStarting\"}"),
		("GameMainMenu", "GameMenuMain", "{\"CurrentSceneType\":\"GameMainMenu\"}"),
		("PuzzleGame", "GameMain", "{\"CurrentSceneType\":\"GamePuzzleMain\"}"),
		("GameMenuKitchen", "GameKitchenMain", "{}"),
		("GameMenuItemViewer", "GameItemMain", "{}"),
		("GameMenuQuest", "GameQuestMain", "{}"),
		("GameMenuPet", "GamePetMain", "{}"),
		("GameMenuChallenge", "GameChallengeMain", "{}"),
		("GameMenuChapter", "GameChapterMain", "{}"),
		("GameMenuFriend", "GameFriendMain", "{}"),
		("GameMenuMail", "GameMailMain", "{}"),
		("GameMenuShop", "GameShopMain", "{}"),
	};

	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double nextFrame;

	/// <summary>Registers every scene of the game with the engine, as the player's build settings list them.</summary>
	public static void RegisterScenes()
	{
		foreach ((string scene, string script, string fields) in Scenes)
			PlayerLoop.RegisterScene(scene, () => Prefabs.BuildSceneRoot(script, script, fields));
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
