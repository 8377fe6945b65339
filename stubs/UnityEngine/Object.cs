// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, Instantiate and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal bool destroyed;
		readonly int id = ++nextId;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, true, position, rotation);
		public static void Destroy(Object obj, float t = 0) { if (obj) EngineHost.destroys.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); EngineHost.Cleanup(); }
		// Components on scene objects (prefabs left out), the inactive ones only when asked.
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
			EngineHost.objects.Where(g => includeInactive ? !g.destroyed && !g.transform.Root().go.prefab : g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<T>().ToArray();
		public static void DontDestroyOnLoad(Object target)
		{
			// Unity honours this only for root objects and warns for a child. This stub instead
			// marks the root of whatever hierarchy the object is in.
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g) g.transform.Root().gameObject.keep = true;
		}

		// Copies the hierarchy: components made fresh, their field values copied, references into the copy remapped.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material m) return new Material(m);
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (a, b) in pairs) CopyFields(a, b, map);
			root.transform.position = place ? position : src.transform.position;
			root.transform.rotation = place ? rotation : src.transform.rotation;
			EngineHost.Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelf_ = src.activeSelf;
			Transform t = g.transform, st = src.transform;
			if (parent != null) { t.par = parent; parent.children.Add(t); }
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			map[src] = g;
			map[st] = t;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var child in st.children) CopyTree(child.gameObject, t, map, pairs);
			return g;
		}

		static void CopyFields(Component a, Component b, Dictionary<Object, Object> map)
		{
			Assembly stubs = typeof(Object).Assembly;
			for (Type t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool stub = t.Assembly == stubs;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// For types declared in the stub assembly, every non-readonly instance field
					// is copied, private ones included. Unity copies only serialized fields, so
					// such private state is not reset here as it would be there.
					if (f.IsInitOnly || (!stub && (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))))) continue;
					f.SetValue(b, CopyValue(f.GetValue(a), map));
				}
			}
			if (a is Behaviour ba) ((Behaviour)b)._enabled = ba._enabled;
			b.AfterClone();
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out var n) ? n : o;
				case Delegate: return null;
				case Array arr when arr.Rank == 1:
					var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
					for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
					return na;
				case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var item in list) nl.Add(CopyValue(item, map));
					return nl;
				// Any other reference, such as a Dictionary or a plain class instance, is shared
				// between original and clone here. Unity instead deep-copies serializable class
				// fields and leaves unserialized ones at their initial values.
				default: return v;
			}
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, onEnabled, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> go.SendMessage(methodName, value, options);
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled != value) { _enabled = value; EngineHost.Sync(this); } }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = methodName, due = Time.time + time });
		public void CancelInvoke() => EngineHost.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => EngineHost.CancelInvokes(this, methodName);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
