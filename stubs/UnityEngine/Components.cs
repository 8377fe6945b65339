// Stand-in for the Unity engine (UnityEngine): animator, audio, rendering value holders, camera, light and a straight-line NavMeshAgent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// No controller asset: a trigger enters the state of the same name, whose clip lasts one second.
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		string state = "";
		float stateTime;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetTrigger(string name) { state = name; stateTime = 0; }
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
		/// <summary>
		/// layerIndex is ignored, so every layer reports the same single state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, stateTime);
		void Update() { stateTime += Time.deltaTime * speed; }
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		public float normalizedTime { get; }
		internal AnimatorStateInfo(string state, float time) { this.state = state; normalizedTime = time; }
		public bool IsName(string name) => string.Equals(state, name, System.StringComparison.OrdinalIgnoreCase);
	}

	// A blank placeholder clip: a name and a length.
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		bool playing;
		float endTime;
		public bool isPlaying => playing && Time.time < endTime;
		public void Play() { if (clip != null) Begin(clip); }
		/// <summary>
		/// volumeScale is ignored, while Unity's PlayOneShot scales the clip's loudness by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { if (clip != null) Begin(clip); }
		public void Stop() { playing = false; }
		void Begin(AudioClip c)
		{
			endTime = playing && Time.time < endTime ? System.Math.Max(endTime, Time.time + c.length) : Time.time + c.length;
			playing = true;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name gives a shader, made on first request and reused after that, whereas Unity's
		/// Find returns null for a shader it does not have.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		public int depth { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
	}

	// Holds the values a shader would read, by property name.
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
		public void SetColor(string name, Color value) => colors[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
		public void SetFloat(string name, float value) => floats[name] = value;
		public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
		public void SetTexture(string name, Texture value) => textures[name] = value;
	}

	// Reading material(s) gives this renderer its own copies first, as in the engine.
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material[] mats = { new Material(Shader.Find("Standard")) };
		bool own = true;
		void Own()
		{
			if (!own) mats = mats.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
			own = true;
		}
		public Material material
		{
			get { Own(); return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; own = false; }
		}
		public Material[] materials
		{
			get { Own(); return (Material[])mats.Clone(); }
			set { mats = (Material[])value.Clone(); own = false; }
		}
		internal override void AfterClone() { own = false; Own(); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public RenderTexture targetTexture { get; set; }
		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main => EngineHost.comps.OfType<Camera>().FirstOrDefault(c => c.onEnabled && c.tag == "MainCamera");
	}

	public class Projector : Behaviour
	{
		public Material material { get; set; }
	}

	// No navmesh: while enabled it moves its object straight toward the destination at its speed.
	public class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;
		public float radius { get; set; } = 0.5f;
		public Vector3 velocity { get; set; }
		/// <summary>
		/// This is read-only here, whereas Unity's destination can also be assigned.
		/// </summary>
		public Vector3 destination { get; private set; }
		bool hasPath;

		/// <summary>
		/// This always returns true, while Unity's SetDestination returns false when the request
		/// fails.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
		void Update()
		{
			if (!hasPath || Time.deltaTime <= 0) return;
			Vector3 to = destination - transform.position;
			float step = speed * Time.deltaTime;
			// The agent moves at full speed from the first frame and stops exactly on the
			// destination. Unity's agent also accelerates, turns and keeps a stopping distance,
			// and radius is never read here.
			Vector3 move = to.magnitude <= step ? to : to.normalized * step;
			transform.position += move;
			velocity = move / Time.deltaTime;
		}
		void OnDisable() { hasPath = false; velocity = Vector3.zero; }
	}
}
