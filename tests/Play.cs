using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, on a fresh engine with a seeded random and a temporary
/// high-score folder, and plays it with the start's typed commands.
/// </summary>
static class Play
{
	public static void Fresh()
	{
		EngineHost.Reset();
		SteamVR_Controller.HostReset();
		UnityEngine.Random.InitState(7);
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "vrgame-tests", Guid.NewGuid().ToString("N"));
	}

	public static void Start(MainController.PlayBackType type = MainController.PlayBackType.VR, bool debug = false)
	{
		Fresh();
		GameScene.playbackType = type;
		GameScene.debugMode = debug;
		Program.Start();
	}

	/// <summary>Runs the typed commands in turn, one per argument.</summary>
	public static void Do(params string[] lines)
	{
		foreach (var line in lines)
		{
			Program.Do(line);
		}
	}

	/// <summary>From the start menu through the countdown into the first level.</summary>
	public static void IntoFirstLevel()
	{
		Start();
		Do("wait 2", "trigger", "wait 6");
		Assert.Equal(LevelController.RigState.WORLD, Levels.GetRigState());
	}

	/// <summary>Plays into the level of that index by taking each chip before it.</summary>
	public static void ToLevel(int index)
	{
		IntoFirstLevel();
		for (int i = 0; i < index; i++)
		{
			Do("walk dorito" + i, "wait 0.1");
		}
		Assert.Equal(index, Levels.GetCurrentLevelIndex());
	}

	public static LevelController Levels
	{
		get { return LevelController.instance; }
	}

	/// <summary>The scene object of that name, active ones first, as the start's commands find it.</summary>
	public static GameObject Find(string name)
	{
		var found = Program.Find(name);
		return found == null ? null : found.gameObject;
	}

	public static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	public static string Text(string name)
	{
		return Get<TextMesh>(name).text;
	}

	public static SteamVR_Controller.Device Right
	{
		get { return SteamVR_Controller.Input((int)SteamVR_TrackedObject.EIndex.Device2); }
	}
}
