// Stand-in for the Unity engine's camera and the parts of 3D and 2D physics the scripts rely on: raycasts over
// box colliders, 2D colliders as axis-aligned boxes and circles, and Rigidbody2D moved by forces, gravity and drag
// (its only collision response: a falling body stops on top of what it lands on).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator int (LayerMask m) { return m.value; }

		public static implicit operator LayerMask (int v) { return new LayerMask { value = v }; }
	}

	public partial class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>
		/// The first active camera on an object tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(o => o.GetComponent<Camera>() != null);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		Vector3 ViewOffset (Vector3 screen)
		{
			// Every camera here maps the screen as an orthographic one sized by orthographicSize,
			// whatever its projection, unlike Unity, where a perspective camera projects through
			// its field of view.
			float unit = orthographicSize / (Screen.height * 0.5f);
			return new Vector3((screen.x - Screen.width * 0.5f) * unit, (screen.y - Screen.height * 0.5f) * unit, 0f);
		}

		public Vector3 ScreenToWorldPoint (Vector3 screen)
		{
			Vector3 v = ViewOffset(screen);
			v.z = screen.z;
			return transform.TransformPoint(v);
		}

		/// <summary>
		/// For the host's part, which points the mouse at objects: the inverse of ScreenToWorldPoint.
		/// </summary>
		public Vector3 WorldToScreenPoint (Vector3 world)
		{
			Vector3 v = transform.InverseTransformPoint(world);
			float unit = ViewOffset(new Vector3(Screen.width * 0.5f + 1f, 0f, 0f)).x;
			return new Vector3(v.x / unit + Screen.width * 0.5f, v.y / unit + Screen.height * 0.5f, v.z);
		}

		public Ray ScreenPointToRay (Vector3 screen)
		{
			return new Ray(transform.TransformPoint(ViewOffset(screen)), transform.forward);
		}
	}

	public partial class BoxCollider : Component
	{
		public Vector3 center;

		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public BoxCollider collider;
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			float best = Mathf.Infinity;
			// Only BoxColliders are tested, and a ray starting inside a box hits it at distance 0,
			// unlike Unity, which tests every 3D collider shape and does not report colliders the
			// ray starts inside.
			foreach (GameObject g in EngineHost.SceneObjects()) {
				if (!g.activeInHierarchy || (DefaultRaycastLayers & (1 << g.layer)) == 0) continue;
				foreach (BoxCollider box in g.GetComponents<BoxCollider>()) {
					// The ray in the box's local space keeps its parameter, so t is the world distance.
					Transform t = box.transform;
					Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
					Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin);
					float enter = 0f, exit = best;
					bool miss = false;
					for (int a = 0; a < 3 && !miss; a++) {
						float half = box.size[a] * 0.5f, oa = o[a], da = d[a];
						if (Mathf.Abs(da) < 1e-8f) {
							miss = oa < -half || oa > half;
							continue;
						}
						float t0 = (-half - oa) / da, t1 = (half - oa) / da;
						if (t0 > t1) { float s = t0; t0 = t1; t1 = s; }
						enter = Mathf.Max(enter, t0);
						exit = Mathf.Min(exit, t1);
						miss = enter > exit;
					}
					if (!miss && enter < best) {
						best = enter;
						hit = new RaycastHit { point = ray.GetPoint(enter), collider = box };
					}
				}
			}
			return hit.collider != null;
		}
	}

	public partial class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Vector2 offset;

		internal Vector2 Center { get { Vector3 p = transform.TransformPoint(offset); return new Vector2(p.x, p.y); } }

		internal virtual Vector2 HalfSize { get { return Vector2.zero; } }

		internal virtual bool IsCircle { get { return false; } }

		public bool OverlapPoint (Vector2 p)
		{
			Vector2 d = p - Center, h = HalfSize;
			return IsCircle ? d.sqrMagnitude <= h.x * h.x : Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y;
		}

		internal bool Overlaps (Collider2D other)
		{
			Vector2 d = other.Center - Center, a = HalfSize, b = other.HalfSize;
			if (IsCircle && other.IsCircle) return d.magnitude <= a.x + b.x;
			// A circle against a box is tested as two boxes, so box corners the circle does not
			// reach still count, unlike Unity's exact shapes.
			return Mathf.Abs(d.x) <= a.x + b.x && Mathf.Abs(d.y) <= a.y + b.y;
		}

		/// <summary>
		/// Distance along the ray to this shape (its bounding box), or -1 for a miss; 0 when the ray starts inside.
		/// </summary>
		internal float Cast (Vector2 origin, Vector2 dir, float maxDistance, out Vector2 normal)
		{
			normal = -dir;
			Vector2 o = origin - Center, h = HalfSize;
			float enter = 0f, exit = maxDistance;
			for (int a = 0; a < 2; a++) {
				float oa = a == 0 ? o.x : o.y, da = a == 0 ? dir.x : dir.y, half = a == 0 ? h.x : h.y;
				if (Mathf.Abs(da) < 1e-8f) {
					if (oa < -half || oa > half) return -1f;
					continue;
				}
				float t0 = (-half - oa) / da, t1 = (half - oa) / da;
				if (t0 > t1) { float s = t0; t0 = t1; t1 = s; }
				if (t0 > enter) {
					enter = t0;
					normal = a == 0 ? new Vector2(-Mathf.Sign(da), 0f) : new Vector2(0f, -Mathf.Sign(da));
				}
				exit = Mathf.Min(exit, t1);
				if (enter > exit) return -1f;
			}
			return enter;
		}
	}

	public partial class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 HalfSize {
			get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f; }
		}
	}

	public partial class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool IsCircle { get { return true; } }

		internal override Vector2 HalfSize {
			get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return new Vector2(r, r); }
		}
	}

	public partial class Rigidbody2D : Component
	{
		Vector2 force;

		public Vector2 velocity;

		public bool isKinematic;

		public float gravityScale = 1f;

		public float drag;

		public bool fixedAngle;

		/// <summary>
		/// The force is later added to velocity without dividing by any mass, as if every body
		/// weighed 1, unlike Unity, where AddForce accelerates by force over mass.
		/// </summary>
		public void AddForce (Vector2 f) { force += f; }

		internal void Simulate (float dt, List<Collider2D> colliders)
		{
			// A kinematic body does not move here at all, unlike Unity, where it still moves by
			// its velocity.
			if (!isKinematic) {
				velocity += (Physics2D.gravity * gravityScale + force) * dt;
				velocity *= 1f / (1f + drag * dt);
				Collider2D own = gameObject.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger);
				float bottom = own ? own.Center.y - own.HalfSize.y : 0f;
				transform.position += (Vector3)(velocity * dt);
				if (own && velocity.y < 0f) Land(own, bottom, colliders);
			}
			force = Vector2.zero;
		}

		/// <summary>
		/// A body falling onto a solid 2D collider of an object without a Rigidbody2D stops on its top.
		/// </summary>
		void Land (Collider2D own, float bottomBefore, List<Collider2D> colliders)
		{
			foreach (Collider2D c in colliders) {
				if (c.isTrigger || c.transform.root == transform.root || c.GetComponentInParent<Rigidbody2D>() != null) continue;
				float top = c.Center.y + c.HalfSize.y;
				if (bottomBefore >= top - 1e-4f && own.Overlaps(c)) {
					transform.position += new Vector3(0f, top - (own.Center.y - own.HalfSize.y), 0f);
					velocity.y = 0f;
				}
			}
		}
	}

	public struct RaycastHit2D
	{
		public Vector2 normal;
		public float distance;
		public Collider2D collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public static implicit operator bool (RaycastHit2D hit) { return hit.collider != null; }
	}

	public static partial class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		internal static List<Collider2D> ActiveColliders ()
		{
			return EngineHost.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
		}

		internal static void Simulate (float dt)
		{
			List<Collider2D> colliders = ActiveColliders();
			foreach (GameObject g in EngineHost.SceneObjects()) {
				if (!g.activeInHierarchy) continue;
				foreach (Rigidbody2D body in g.GetComponents<Rigidbody2D>()) body.Simulate(dt, colliders);
			}
		}

		/// <summary>
		/// The nearest collider on the layers of the mask; a zero direction asks which collider holds the point, nearest
		/// the camera (lowest z) first.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = Physics.DefaultRaycastLayers)
		{
			var best = new RaycastHit2D { distance = float.MaxValue };
			bool point = direction.sqrMagnitude < 1e-12f;
			Vector2 dir = point ? Vector2.zero : direction.normalized;
			float bestZ = float.MaxValue;
			foreach (Collider2D c in ActiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				Vector2 normal = Vector2.zero;
				if (point) {
					d = c.OverlapPoint(origin) ? 0f : -1f;
				}
				else {
					d = c.Cast(origin, dir, distance, out normal);
				}
				float z = c.transform.position.z;
				if (d < 0 || d > best.distance || (d == best.distance && z >= bestZ)) continue;
				bestZ = z;
				best = new RaycastHit2D { collider = c, distance = d, normal = normal };
			}
			return best;
		}
	}
}
