// Stand-in for the Unity engine (UnityEngine): colliders as scaled axis-aligned boxes, contact messages, Raycast, Rigidbody without dynamics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalExtents => new Vector3(0.5f, 0.5f, 0.5f);
		/// <summary>
		/// Unity uses oriented shapes. The world box here takes the scaled local extents around the
		/// transformed center and ignores rotation, so a rotated collider keeps an axis-aligned
		/// box.
		/// </summary>
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(LocalCenter), s = transform.lossyScale, e = LocalExtents;
			e = new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z));
			min = c - e;
			max = c + e;
		}
		internal bool Live => !destroyed && enabled && go.activeInHierarchy;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalExtents => size * 0.5f;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalExtents
		{
			// Unity tests a true sphere. Here the sphere becomes a cube whose half-side is the
			// radius times the largest absolute scale. For example, radius 0.5 at scale (1,2,1)
			// gives local extents (1,0.5,1), which is a half-side of 1 on every world axis.
			get { Vector3 s = transform.lossyScale; float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return Div(Vector3.one * radius * k, s); }
		}
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		public int direction { get; set; } = 1;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalExtents
		{
			get { var e = Vector3.one * radius; e[direction] = Math.Max(height / 2, radius); return e; }
		}
	}

	// A unit box around its object.
	public class MeshCollider : Collider { }

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		internal static readonly Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>();

		// Run once a frame: enter messages for pairs that began to overlap, exit messages for pairs that parted.
		internal static void Contacts()
		{
			var live = EngineHost.comps.OfType<Collider>().Where(c => c.Live).OrderBy(c => c.GetInstanceID()).ToArray();
			var boxes = live.Select(c => { c.WorldBox(out var mn, out var mx); return (mn, mx); }).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					// Here any two overlapping live colliders on different objects get messages,
					// with no Rigidbody needed. Unity sends contact messages only when one of the
					// pair has a Rigidbody.
					if (ReferenceEquals(live[i].go, live[j].go) || !Overlap(boxes[i], boxes[j])) continue;
					var key = (live[i], live[j]);
					now.Add(key);
					if (pairs.ContainsKey(key)) continue;
					bool trigger = live[i].isTrigger || live[j].isTrigger;
					pairs[key] = trigger;
					Vector3 point = (Max(boxes[i].mn, boxes[j].mn) + Min(boxes[i].mx, boxes[j].mx)) * 0.5f;
					Notify(live[i], live[j], trigger, "Enter", point);
					Notify(live[j], live[i], trigger, "Enter", point);
				}
			foreach (var gone in pairs.Keys.Where(k => !now.Contains(k)).ToList())
			{
				bool trigger = pairs[gone];
				pairs.Remove(gone);
				var (a, b) = gone;
				Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
				// As in the engine, a collider that is destroyed, disabled or deactivated while touching sends no exit.
				if (a.Live && b.Live) { Notify(a, b, trigger, "Exit", point); Notify(b, a, trigger, "Exit", point); }
			}
		}

		static void Notify(Collider self, Collider other, bool trigger, string phase, Vector3 point)
		{
			if (self.destroyed || !self.go.activeInHierarchy) return;
			object arg = trigger ? other : new Collision
			{
				collider = other,
				contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } }
			};
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			// Only the collider's own object receives the message. Unity also sends it to the
			// object holding the attached Rigidbody.
			foreach (var c in self.go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) EngineHost.Send(c, message, arg);
		}

		static bool Overlap((Vector3 mn, Vector3 mx) a, (Vector3 mn, Vector3 mx) b) =>
			a.mn.x <= b.mx.x && b.mn.x <= a.mx.x && a.mn.y <= b.mx.y && b.mn.y <= a.mx.y && a.mn.z <= b.mx.z && b.mn.z <= a.mx.z;
		static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));

		// Nearest collider box the ray meets within maxDistance; boxes holding the origin are left out.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = maxDistance;
			bool found = false;
			foreach (var c in EngineHost.comps.OfType<Collider>().Where(c => c.Live))
			{
				c.WorldBox(out var mn, out var mx);
				float tMin = 0, tMax = float.PositiveInfinity;
				bool inside = true, miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					if (origin[k] < mn[k] || origin[k] > mx[k]) inside = false;
					if (Math.Abs(d[k]) < 1e-9f) { miss = origin[k] < mn[k] || origin[k] > mx[k]; continue; }
					float t1 = (mn[k] - origin[k]) / d[k], t2 = (mx[k] - origin[k]) / d[k];
					if (t1 > t2) (t1, t2) = (t2, t1);
					tMin = Math.Max(tMin, t1);
					tMax = Math.Min(tMax, t2);
					miss = tMin > tMax;
				}
				if (inside || miss || tMin > best) continue;
				best = tMin;
				found = true;
				hitInfo = new RaycastHit { collider = c, point = origin + d * tMin, distance = tMin };
			}
			return found;
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	// No dynamics: forces only change the stored velocities; bodies move only when code moves them.
	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public float maxAngularVelocity { get; set; } = 7;
		public RigidbodyConstraints constraints { get; set; }
		Vector3 v, w;
		public Vector3 velocity { get => v; set => v = Constrain(value, 2); }
		public Vector3 angularVelocity { get => w; set => w = Constrain(value, 16); }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
		Vector3 Constrain(Vector3 value, int firstFlag)
		{
			for (int k = 0; k < 3; k++)
				if (((int)constraints & (firstFlag << k)) != 0) value[k] = 0;
			return value;
		}
	}

	public class FixedJoint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}
}
