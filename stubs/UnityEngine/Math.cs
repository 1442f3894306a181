// Stand-in for the Unity engine (UnityEngine): the value types and math helpers the game's
// scripts use (Vector2, Vector3, Quaternion, Color, Bounds, Rect, Mathf, Random).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Value types and math helpers that copy Unity's, computed directly in single precision over
	/// System.Math.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Angle(Vector3 a, Vector3 b)
		{
			float d = (float)Math.Sqrt(a.sqrMagnitude * b.sqrMagnitude);
			return d < 1e-15f ? 0 : (float)(Math.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * Mathf.Rad2Deg);
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		/// <summary>Turns current towards target by at most maxRadians, changing its length by at most maxMagnitude.</summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadians, float maxMagnitude)
		{
			float cm = current.magnitude, tm = target.magnitude;
			float angle = Angle(current, target) * Mathf.Deg2Rad;
			float mag = cm + Mathf.Clamp(tm - cm, -maxMagnitude, maxMagnitude);
			if (angle <= maxRadians || cm < 1e-5f) return target.normalized * mag;
			var axis = Cross(current, target);
			if (axis.sqrMagnitude < 1e-10f) axis = up;
			return Quaternion.AngleAxis(maxRadians * Mathf.Rad2Deg, axis) * current.normalized * mag;
		}
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			var n = axis.normalized;
			double h = degrees * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}
		/// <summary>Unity's order: Z, then X, then Y.</summary>
		public static Quaternion Euler(Vector3 e)
		{
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);
		}
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = forward.normalized;
			float yaw = (float)(Math.Atan2(f.x, f.z) * Mathf.Rad2Deg);
			float pitch = (float)(-Math.Asin(Mathf.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg);
			return Euler(new Vector3(pitch, yaw, 0));
		}
		public Vector3 eulerAngles
		{
			get
			{
				var f = this * Vector3.forward;
				// Only the pitch and yaw of the forward direction are recovered, so z is always 0
				// and any roll is lost. x stays in -90..90 and is negative when looking up, unlike
				// Unity, whose angles all lie in 0..360: looking 10° up gives -10 here and 350 in
				// Unity.
				return new Vector3((float)(-Math.Asin(Mathf.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg), (float)((Math.Atan2(f.x, f.z) * Mathf.Rad2Deg + 360) % 360), 0);
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1, 1); } }
		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2; } }
		public bool Contains(Vector3 p) { var d = p - center; return Math.Abs(d.x) <= extents.x && Math.Abs(d.y) <= extents.y && Math.Abs(d.z) <= extents.z; }
	}

	public struct Rect { public float x, y, width, height; }

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public static class Random
	{
		/// <summary>
		/// The seed is a fixed 1, so every run draws the same sequence, unlike Unity, whose
		/// generator starts from a varying seed.
		/// </summary>
		static System.Random rng = new System.Random(1);
		public static int Range(int min, int maxExclusive) { return maxExclusive <= min ? min : rng.Next(min, maxExclusive); }
		/// <summary>
		/// NextDouble never reaches 1, so max itself never comes back here or from value, unlike
		/// Unity, whose float Range and value include both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}
}
