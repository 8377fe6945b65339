using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the game's scene on the engine stand-in and plays it from typed lines, which
/// stand in for the headset's controllers and the keyboard. Game time passes only in `wait`.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0) GameScene.playbackType = (MainController.PlayBackType)Enum.Parse(typeof(MainController.PlayBackType), args[0], true);
		GameScene.debugMode = args.Length > 1 && args[1] == "debug";
		Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "vrgame");
		Start();
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try { Console.WriteLine(Do(line)); }
			catch (Exception e) { Console.WriteLine("cannot do '" + line + "': " + e.Message); }
		}
		return 0;
	}

	/// <summary>Loads the scene and runs its first frame.</summary>
	public static void Start()
	{
		GameScene.Register();
		SceneManager.LoadScene(GameScene.Name);
		EngineHost.Step(0.02f);
	}

	/// <summary>Carries out one typed command and returns what it answers.</summary>
	public static string Do(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		var arg = words.Length > 1 ? words[1] : null;
		var rig = Find("camera_vr");
		var hand = rig.Find("hand_right");
		switch (words[0])
		{
			case "wait":
				EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				return "waited " + arg + " s";
			case "trigger":
				var device = SteamVR_Controller.Input((int)rig.Find(arg == "left" ? "hand_left" : "hand_right").GetComponent<SteamVR_TrackedObject>().index);
				device.HostPress();
				device.HostRelease();
				return "trigger " + (arg ?? "right");
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) return "no key " + arg;
				Input.HostPress(key);
				Input.HostRelease(key);
				return "key " + key;
			case "walk":
			case "touch":
			case "aim":
				var target = Find(arg);
				if (target == null) return "nothing is called " + arg;
				if (words[0] == "walk") rig.position += target.position - rig.Find("head").position;
				else if (words[0] == "touch") hand.position = target.position;
				else hand.LookAt(target);
				return words[0] + " " + arg;
			case "show":
				return Show();
		}
		return "unknown command: " + line;
	}

	/// <summary>The active object of that name, else an inactive one.</summary>
	public static Transform Find(string name)
	{
		Transform found = null;
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>(true))
		{
			if (t.name == name && (found == null || t.gameObject.activeInHierarchy)) found = t;
		}
		return found;
	}

	static string Show()
	{
		var levels = LevelController.instance;
		var s = levels == null ? "no level control" : "rig " + levels.GetRigState() + ", level " + levels.GetCurrentLevelIndex() + " "
			+ levels.GetCurrentLevelPoint().name + ", level score " + levels.GetCurrentLevelScore() + ", total " + levels.TotalScore();
		foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
		{
			if (!string.IsNullOrEmpty(text.text)) s += "\n  " + text.name + ": " + text.text;
		}
		return s;
	}
}
