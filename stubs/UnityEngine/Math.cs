// Stands in for Unity's math types: vectors, quaternions, colours, rects, rays, Mathf and Random.
// Unity's conventions: left-handed axes, angles in degrees, Euler applies Z, then X, then Y.
namespace UnityEngine
{
	public partial struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);

		public float sqrMagnitude => x * x + y * y;
		public float magnitude => (float)System.Math.Sqrt(sqrMagnitude);
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator - (Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator / (Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator == (Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator != (Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);

		public override bool Equals (object o) => o is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
		public override int GetHashCode () => (x, y).GetHashCode();
	}

	public partial struct Vector3
	{
		public float x, y, z;

		/// <summary>
		/// Unlike Unity, whose indexer throws for an index outside 0 to 2 and can also be set, this
		/// one is read-only and returns z for any index other than 0 or 1.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)System.Math.Sqrt(sqrMagnitude);
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
		}

		/// <summary>Turns a toward b as directions and blends their lengths; t is clamped to 0..1.</summary>
		public static Vector3 Slerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float ma = a.magnitude, mb = b.magnitude;
			if (ma < 1e-5f || mb < 1e-5f)
				return Lerp(a, b, t);
			Vector3 na = a / ma, nb = b / mb;
			float angle = (float)System.Math.Acos(Mathf.Clamp(Dot(na, nb), -1, 1)), s = Mathf.Sin(angle);
			if (s < 1e-5f)
				return Lerp(a, b, t);
			Vector3 dir = na * (Mathf.Sin((1 - t) * angle) / s) + nb * (Mathf.Sin(t * angle) / s);
			return dir * (ma + (mb - ma) * t);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);

		public override bool Equals (object o) => o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		public override int GetHashCode () => (x, y, z).GetHashCode();
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	/// <summary>
	/// A rotation. Scripts build rotations with <c>new Quaternion()</c> (all zeros) and use them as
	/// "no rotation", so an all-zero quaternion counts as identity wherever it is used.
	/// </summary>
	public partial struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		static Quaternion Q (Quaternion q) => q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? identity : q;

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
		}

		public static Quaternion Euler (float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

		public static Quaternion Euler (Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static Quaternion Inverse (Quaternion q) { q = Q(q); return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>Shortest-path spherical blend; t is clamped to 0..1.</summary>
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			a = Q(a); b = Q(b);
			t = Mathf.Clamp01(t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			float ka = 1 - t, kb = t;
			if (dot < 0.9995f) {
				float angle = (float)System.Math.Acos(dot), s = Mathf.Sin(angle);
				ka = Mathf.Sin((1 - t) * angle) / s;
				kb = Mathf.Sin(t * angle) / s;
			}
			Quaternion r = new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
			float m = Mathf.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
			return new Quaternion(r.x / m, r.y / m, r.z / m, r.w / m);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			a = Q(a); b = Q(b);
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			q = Q(q);
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public partial struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color clear => new Color(0, 0, 0, 0);

		public override bool Equals (object o) => o is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		public override int GetHashCode () => (r, g, b, a).GetHashCode();
	}

	public partial struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin => x;
		public float yMin => y;
		public float xMax => x + width;
		public float yMax => y + height;

		public bool Contains (Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
	}

	public partial struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint (float distance) => origin + direction * distance;
	}

	public static partial class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs (float f) => System.Math.Abs(f);
		public static float Sin (float f) => (float)System.Math.Sin(f);
		public static float Cos (float f) => (float)System.Math.Cos(f);
		public static float Sqrt (float f) => (float)System.Math.Sqrt(f);
		public static float Floor (float f) => (float)System.Math.Floor(f);
		public static int RoundToInt (float f) => (int)System.Math.Round(f);
		public static float Min (float a, float b) => a < b ? a : b;
		public static float Max (float a, float b) => a > b ? a : b;
		public static float Sign (float f) => f >= 0 ? 1 : -1;
		public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp (int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01 (float v) => Clamp(v, 0, 1);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01(t);
	}

	/// <summary>Seeded from one System.Random kept here; InitState reseeds it so runs repeat.</summary>
	public static partial class Random
	{
		/// <summary>
		/// Every draw comes from System.Random, so a seed given to InitState yields other numbers
		/// than Unity's generator would. The int Range below throws when min exceeds max, as
		/// System.Random.Next does, where Unity does not throw.
		/// </summary>
		static System.Random rng = new System.Random();

		public static void InitState (int seed) { rng = new System.Random(seed); }

		/// <summary>A whole number from min up to but not including max (min when they are equal).</summary>
		public static int Range (int min, int max) => rng.Next(min, max);

		/// <summary>
		/// NextDouble never returns 1, so max itself is never produced here, while Unity's float
		/// Range can return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}
}
