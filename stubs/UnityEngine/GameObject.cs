// Stand-in for the Unity engine (UnityEngine): GameObject, its activation and its component lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true, prefab, keep;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			EngineHost.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag, and layer takes any int, unlike Unity, which throws for
		/// a tag not defined in the tag manager and reports an error for a layer outside 0 to 31.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeSelf_;
		internal bool activeChain => activeSelf_ && (tr.par == null || tr.par.go.activeChain);
		public bool activeInHierarchy => activeChain && !tr.Root().go.prefab && !destroyed;
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			EngineHost.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			EngineHost.comps.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (r != null && !r.IsAbstract && GetComponent(r) == null) AddComponent(r);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Sync(c);
			return c;
		}

		IEnumerable<Component> Live => components.Where(c => !c.destroyed);
		public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => Live.OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => Live.Where(type.IsInstanceOfType).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeChain) return;
			list.AddRange(g.Live.OfType<T>());
			foreach (var child in g.tr.children) Collect(child.go, includeInactive, list);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) received |= EngineHost.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
