// Stand-in for the engine's math types (UnityEngine.Vector2/3/4, Quaternion, Color, Mathf, Random, Bounds):
// the engine is not on these machines; only the members that the game, the example and the tests call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 back { get { return new Vector3 (0, 0, -1); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt (sqrMagnitude); } }
		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		// As the engine: equal when closer than 1e-5.
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2; }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Reflect (Vector3 direction, Vector3 normal) { return direction - 2 * Dot (direction, normal) * normal; }
		/// <summary>The fraction is clamped to 0..1.</summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp (t, 0f, 1f);
			return a + (b - a) * t;
		}
		public override string ToString () { return "(" + x.ToString ("0.0") + ", " + y.ToString ("0.0") + ", " + z.ToString ("0.0") + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Vector4 (Color c) { return new Vector4 (c.r, c.g, c.b, c.a); }
		public static implicit operator Color (Vector4 v) { return new Color (v.x, v.y, v.z, v.w); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion p = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (p.x, p.y, p.z);
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		static Quaternion AngleAxis (double degrees, Vector3 axis)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (half));
		}

		/// <summary>The rotation that turns Vector3.forward onto the direction, keeping world up.</summary>
		public static Quaternion LookRotation (Vector3 forward)
		{
			forward = forward.normalized;
			if (forward == Vector3.zero) {
				return identity;
			}
			double yaw = Math.Atan2 (forward.x, forward.z) * 180 / Math.PI;
			double pitch = -Math.Asin (Math.Clamp (forward.y, -1f, 1f)) * 180 / Math.PI;
			return AngleAxis (yaw, Vector3.up) * AngleAxis (pitch, Vector3.right);
		}

		static float Angle (Quaternion a, Quaternion b)
		{
			double dot = Math.Min (Math.Abs (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w), 1.0);
			return dot > 0.999999 ? 0f : (float)(Math.Acos (dot) * 2 * 180 / Math.PI);
		}

		/// <summary>Turns from towards to by at most maxDegreesDelta degrees.</summary>
		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle (from, to);
			if (angle == 0f || maxDegreesDelta >= angle) {
				return to;
			}
			return Slerp (from, to, maxDegreesDelta / angle);
		}

		static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			double theta = Math.Acos (Math.Min (dot, 1.0));
			double sin = Math.Sin (theta);
			double wa = sin < 1e-6 ? 1 - t : Math.Sin ((1 - t) * theta) / sin;
			double wb = sin < 1e-6 ? t : Math.Sin (t * theta) / sin;
			return new Quaternion ((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
	}

	/// <summary>The engine's random numbers: the int range excludes its maximum, the float range includes it.</summary>
	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		public static int Range (int min, int max) { return max <= min ? min : generator.Next (min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max comes back only when the float product rounds up to it.
		/// Unity's float Range includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
	}

	/// <summary>An axis-aligned box.</summary>
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size / 2; } }
		public Vector3 max { get { return center + size / 2; } }

		public bool Contains (Vector3 point)
		{
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
		}

		public bool Intersects (Bounds other)
		{
			// Strict comparisons mean boxes that only touch do not intersect here. Unity's
			// Bounds.Intersects compares with <= and >=, so touching boxes intersect there.
			return min.x < other.max.x && max.x > other.min.x && min.y < other.max.y && max.y > other.min.y && min.z < other.max.z && max.z > other.min.z;
		}
	}
}
