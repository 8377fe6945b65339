// Stand-in for the Unity engine (UnityEngine): the frame loop and the host's part (EngineHost), Time, Input, Debug, scenes, Application, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's part: what the Unity player would do (run frames, load scenes, hold prefabs).
	public static class EngineHost
	{
		public static bool quitRequested;
		public static List<string> loggedErrors = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal class Invocation { public MonoBehaviour target; public string method; public float due; public bool cancelled; }
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string activeScene = "";
		static string pendingScene;
		static bool inFrame;
		static float fixedAccumulator;

		public static void Step(float deltaTime)
		{
			inFrame = true;
			Time.frameCount++;
			Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
			Time.time += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				ForEachEnabled("FixedUpdate");
				Time.deltaTime = deltaTime;
			}
			ForEachEnabled("Update");
			RunInvokes();
			Physics.Contacts();
			ForEachEnabled("LateUpdate");
			foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-5f).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			Cleanup();
			inFrame = false;
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
		}

		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			int frames = (int)Math.Round(seconds / deltaTime);
			for (int i = 0; i < frames && !quitRequested; i++) Step(deltaTime);
		}

		public static GameObject CreatePrefab(string name) => new GameObject(name) { prefab = true };

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); comps.Clear(); destroys.Clear(); invokes.Clear(); scenes.Clear();
			Physics.pairs.Clear();
			activeScene = ""; pendingScene = null; inFrame = false; fixedAccumulator = 0;
			quitRequested = false; loggedErrors.Clear();
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.timeSinceLevelLoad = 0; Time.frameCount = 0;
			Input.Clear(); PlayerPrefs.DeleteAll();
			Screen.width = 1920; Screen.height = 1080;
		}

		internal static void LoadScene(string name)
		{
			if (inFrame) pendingScene = name; else LoadNow(name);
		}
		static void LoadNow(string name)
		{
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.transform.par == null && !g.prefab && !g.keep) DestroyNow(g);
			destroys.RemoveAll(d => !d.obj);
			Cleanup();
			activeScene = name;
			Time.timeSinceLevelLoad = 0;
			if (scenes.TryGetValue(name, out var build)) build();
			else Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no scene by that name");
		}

		// Lifecycle ------------------------------------------------------------

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (var c in comps.ToArray())
					if (!c.started && c.onEnabled && !c.destroyed) { c.started = true; any = true; Send(c, "Start"); }
			}
		}

		static void ForEachEnabled(string message)
		{
			foreach (var c in comps.ToArray())
				if (c.started && c.onEnabled && !c.destroyed) Send(c, message);
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList())
			{
				if (inv.cancelled) continue;
				invokes.Remove(inv);
				if (inv.target.destroyed) continue;
				if (!Send(inv.target, inv.method))
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			foreach (var i in invokes)
				if (ReferenceEquals(i.target, target) && (method == null || i.method == method)) i.cancelled = true;
			invokes.RemoveAll(i => i.cancelled);
		}

		// Brings one component's Awake/OnEnable/OnDisable in line with its object's state.
		internal static void Sync(Component c)
		{
			if (c.destroyed) return;
			if (!c.go.activeInHierarchy)
			{
				if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
				return;
			}
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
				if (c.destroyed || !c.go.activeInHierarchy) return;
			}
			bool want = !(c is Behaviour b) || b._enabled;
			if (want && !c.onEnabled) { c.onEnabled = true; Send(c, "OnEnable"); }
			else if (!want && c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
		}

		internal static void Refresh(GameObject g)
		{
			foreach (var c in g.components.ToArray()) Sync(c);
			foreach (var child in g.transform.children.ToArray()) Refresh(child.go);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (var child in g.transform.children.ToArray()) DestroyNow(child.go);
				foreach (var c in g.components.ToArray()) Kill(c);
				g.destroyed = true;
				g.transform.par?.children.Remove(g.transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c) { Kill(c); c.go.components.Remove(c); }
			else o.destroyed = true;
		}
		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
		}
		internal static void Cleanup()
		{
			comps.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
			invokes.RemoveAll(i => i.target.destroyed);
		}

		// Messages: found by reflection at any access level, most derived class first.

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static bool Send(Component c, string name, object arg = null)
		{
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (Exception e)
			{
				var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				var stack = (inner.StackTrace ?? "").Split('\n').TakeWhile(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"));
				Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + string.Join("\n", stack));
			}
			return true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static List<(KeyCode key, bool press)> queue = new List<(KeyCode, bool)>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		// The host's part: a key goes down in the next frame; a release is seen in a later frame than its press.
		public static void HostPress(KeyCode key) => queue.Add((key, true));
		public static void HostRelease(KeyCode key) => queue.Add((key, false));

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			var rest = new List<(KeyCode, bool)>();
			var changed = new HashSet<KeyCode>();
			foreach (var e in queue)
			{
				if (changed.Contains(e.key)) rest.Add(e);
				else if (e.press && held.Add(e.key)) { down.Add(e.key); changed.Add(e.key); }
				else if (!e.press && held.Remove(e.key)) { up.Add(e.key); changed.Add(e.key); }
			}
			queue = rest;
		}
		internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); queue.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message);
		/// <summary>
		/// The context argument is ignored and only the message is written, unlike Unity, where the
		/// context object is kept so the editor can highlight it from the log entry.
		/// </summary>
		public static void Log(object message, Object context) => Console.Out.WriteLine(message);
		public static void LogError(object message)
		{
			Console.Out.WriteLine("ERROR: " + message);
			EngineHost.loggedErrors.Add(message?.ToString());
		}
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the ray as a line in the Scene
		/// view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public static class Application
	{
		static string dataPath;
		public static string persistentDataPath
		{
			get
			{
				dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "UnityStandIn");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			// A setter exists only in this stub; in Unity persistentDataPath is read-only and
			// names a per-application folder, not one under the system temp path.
			set => dataPath = value;
		}
		/// <summary>
		/// Only raises quitRequested, which Run checks before each frame, unlike Unity, where Quit
		/// shuts the player down (and is ignored in the editor).
		/// </summary>
		public static void Quit() => EngineHost.quitRequested = true;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only integers, held in memory and cleared by Reset, unlike Unity, which also stores
		/// floats and strings and keeps them on disk between runs; DeleteAll is internal here but
		/// public in Unity.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		internal static void DeleteAll() => ints.Clear();
	}

	public static class Screen
	{
		/// <summary>
		/// Settable and fixed at 1920 by 1080 here, unlike Unity, where both are read-only and
		/// report the real screen or window size.
		/// </summary>
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		public static int NameToLayer(string layerName)
		{
			// An unknown name is given a new layer number here (the first gets 8 + 5 - 5 = 8, the
			// next 9), unlike Unity, which returns -1 for a layer that is not defined.
			if (!layers.TryGetValue(layerName, out int l)) layers[layerName] = l = 8 + layers.Count - 5;
			return l;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		// Called during a frame, the load happens at the end of that frame; otherwise at once.
		public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
		public static Scene GetActiveScene() => new Scene { name = EngineHost.activeScene };
	}
}
