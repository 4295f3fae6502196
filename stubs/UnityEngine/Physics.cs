// Stand-in for the Unity engine's physics: box colliders and character controllers as axis-aligned boxes,
// Raycast / Linecast / OverlapSphere with layer masks, CharacterController.Move sliding along solid colliders
// (OnControllerColliderHit) and entering triggers (OnTriggerEnter).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract void Bounds(out Vector3 min, out Vector3 max);
		internal bool Usable { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal bool Contains(Vector3 p)
		{
			Vector3 a, b; Bounds(out a, out b);
			return p.x > a.x && p.x < b.x && p.y > a.y && p.y < b.y && p.z > a.z && p.z < b.z;
		}
		internal bool Overlaps(Collider o)
		{
			Vector3 a, b, c, d; Bounds(out a, out b); o.Bounds(out c, out d);
			return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) / 2;
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			min = c - s; max = c + s;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.4f, height = 2;
		public Vector3 center = new Vector3(0, 1, 0);
		/// <summary>
		/// The controller is an axis-aligned box reaching radius out on x and z and height/2 up and
		/// down from position plus center. Unity shapes it as a capsule, so corners block here
		/// where Unity's rounded ends would slide past.
		/// </summary>
		public override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position + center;
			min = c - new Vector3(radius, height / 2, radius); max = c + new Vector3(radius, height / 2, radius);
		}
		/// <summary>
		/// Grounded means only that the controller's bottom is at or below y = 0, whatever lies
		/// beneath it. Unity sets isGrounded from a collision below during the last Move.
		/// </summary>
		public bool isGrounded { get { return transform.position.y + center.y - height / 2 <= 1e-4f; } }

		/// <summary>
		/// This Move returns nothing, whereas Unity's Move returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion)
		{
			List<Collider> others = Physics.Others(this).ToList();
			List<Collider> before = others.Where(Overlaps).ToList();
			Vector3 from = transform.position;
			Collider wall = null;
			// A blocked move slides along the wall: its x part, else its z part, else it stays.
			foreach (Vector3 step in new[] { motion, new Vector3(motion.x, motion.y, 0), new Vector3(0, motion.y, motion.z), Vector3.zero })
			{
				transform.position = from + step;
				Collider blocker = others.FirstOrDefault(c => !c.isTrigger && !before.Contains(c) && !Physics.Ignores(this, c) && Overlaps(c));
				if (blocker == null) break;
				if (wall == null) wall = blocker;
			}
			if (wall != null) gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = wall }, false);
			foreach (Collider t in others.Where(c => c.isTrigger && !before.Contains(c) && Overlaps(c)).ToList())
				t.gameObject.SendMessage("OnTriggerEnter", this, false);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<int> ignored = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add(layer1 * 32 + layer2); ignored.Add(layer2 * 32 + layer1); }
		internal static bool Ignores(Collider a, Collider b) { return ignored.Contains(a.gameObject.layer * 32 + b.gameObject.layer); }
		internal static IEnumerable<Collider> Others(Collider self)
		{
			return Engine.colliders.Where(c => c.Usable && c.transform.Tree().All(t => t.gameObject != self.gameObject) && !self.transform.Tree().Any(t => t.gameObject == c.gameObject));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

		/// <summary>The nearest collider that the ray enters within maxDistance; one that the ray starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Engine.colliders.Where(c => c.Usable && (layerMask & (1 << c.gameObject.layer)) != 0 && !c.Contains(origin)))
			{
				Vector3 min, max; c.Bounds(out min, out max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Mathf.Abs(v) < 1e-6f) { miss = o <= lo || o >= hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = i; }
					if (t2 < far) far = t2;
				}
				if (miss || near > far || near < 0 || near > best) continue;
				best = near; found = true;
				Vector3 n = Vector3.zero;
				if (axis == 0) n.x = d.x > 0 ? -1 : 1; else if (axis == 1) n.y = d.y > 0 ? -1 : 1; else n.z = d.z > 0 ? -1 : 1;
				hitInfo = new RaycastHit { point = origin + d * near, normal = n, distance = near, collider = c };
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit h; return Linecast(start, end, out h, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.colliders.Where(c => c.Usable).Where(c =>
			{
				Vector3 a, b; c.Bounds(out a, out b);
				Vector3 p = new Vector3(Mathf.Clamp(position.x, a.x, b.x), Mathf.Clamp(position.y, a.y, b.y), Mathf.Clamp(position.z, a.z, b.z));
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
		}
	}
}
