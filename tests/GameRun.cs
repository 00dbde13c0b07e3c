using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("PlayLastOrderer", "Game.Tests")]

/// <summary>
/// The tests share one running game: the ones that play levels and switch scenes run last, in a fixed
/// order, so that the others find the title scene and a player who has not played yet.
/// </summary>
public class PlayLastOrderer : ITestCollectionOrderer
{
	static readonly string[] last = { "MapTests", "PowerUpTests", "ObstacleTests", "SceneSwitchTests", "PuzzleTests" };

	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => Array.IndexOf(last, c.DisplayName.Split('.', ' ').Last())).ThenBy(c => c.DisplayName, StringComparer.Ordinal);
	}
}

/// <summary>
/// Starts the game as the player does, once for the whole test run, on a fresh save folder, with the
/// stand-in game server on a free port; runs frames unpaced.
/// </summary>
public static class GameRun
{
	static bool started;
	static Process server;

	public static string DataDir { get; private set; }

	public static string ServerUrl { get; private set; }

	public static void Start()
	{
		if (started)
			return;
		started = true;
		DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		StartServer();
		Program.RegisterScenes();
		// A level started by a test is dealt the same board in every run: its seed is set as its scene is built.
		string puzzle = ((ValueTuple<string, string>[])typeof(Program).GetField("Scenes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Single(s => s.Item1 == "PuzzleGame").Item2;
		PlayerLoop.RegisterScene("PuzzleGame", () =>
		{
			Prefabs.BuildScene(puzzle);
			UnityEngine.Random.InitState(Board.Seed);
		});
		PlayerLoop.LoadSceneNow("GameLoading");
		Assert.True(RunUntil(() => GDEDataManagerEx.GotData() && PelviRio.NetworkManager.Instance.InitOk, 30f), "the game did not start");
		Run(2f);
	}

	static void StartServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/GameServer/bin/Debug/net10.0/GameServer.dll"));
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true, UseShellExecute = false });
		server.StandardOutput.ReadLine();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
		ServerUrl = "http://127.0.0.1:" + port + "/";
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", ServerUrl);
	}

	/// <summary>Runs frames until the condition holds or the game's clock has moved on by the given seconds.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += PlayerLoop.FrameSeconds)
		{
			if (condition())
				return true;
			PlayerLoop.RunFrame();
		}
		return condition();
	}

	/// <summary>Runs frames paced to the clock, as the player does, until the condition holds or the seconds
	/// have passed: for what waits on the network.</summary>
	public static bool WaitFor(Func<bool> condition, float seconds = 10f)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > seconds)
				return false;
			PlayerLoop.RunFrame();
			System.Threading.Thread.Sleep((int)(PlayerLoop.FrameSeconds * 1000));
		}
		return true;
	}

	public static void Run(float seconds)
	{
		RunUntil(() => false, seconds);
	}

	/// <summary>Forgets a manager's single instance, so that the next use starts it afresh from its save.</summary>
	public static void Forget(Type manager)
	{
		foreach (FieldInfo f in manager.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			if (f.FieldType == manager)
				f.SetValue(null, null);
	}
}

/// <summary>A level played as the player does: started from the level popup's path, its nodes tapped.</summary>
public static class Board
{
	/// <summary>The seed of the next level a test starts.</summary>
	public static int Seed;

	/// <summary>Starts the level as the map's level popup does: last visited level, then the puzzle scene.</summary>
	public static GameMain StartLevel(int level)
	{
		GameRun.Start();
		GameMain before = UnityEngine.Object.FindObjectOfType<GameMain>();
		UserItemManager.Instance.AddItem(UserItemManager.staminaId, 1);
		UserStatusManager.Instance.SetLastVisitedLevel(level);
		// The map is reached through the title, which ends an event's levels.
		GameLevelManager.Instance.SpecialLevel = 0;
		Seed = level;
		UILoadLevelManager.LoadLevle(null);
		Assert.True(GameRun.RunUntil(() => GameMain.Instance != null && GameMain.Instance != before && GameMain.Instance.Level != null && GameMain.Instance.CanPlayerClick(), 20f), "level " + level + " did not start");
		return GameMain.Instance;
	}

	public static List<GamePuzzleNode> Nodes(PuzzleNodeInstance.NodeType type)
	{
		return UnityEngine.Object.FindObjectsOfType<GamePuzzleNode>()
			.Where(n => n.NodeInstance != null && n.NodeInstance.Type == type && n.NodeInstance.StayingBlock != null)
			.ToList();
	}

	/// <summary>Taps the node as a player's finger does, then lets the board settle.</summary>
	public static void Tap(GameObject target)
	{
		Assert.True(UnityEngine.EventSystems.ExecuteEvents.Tap(target));
		GameRun.Run(0.2f);
		GameRun.RunUntil(() => GameMain.Instance == null || GameMain.Instance.CanPlayerClick() || GameMain.Instance.State != GameMain.GameState.Running, 10f);
	}
}
