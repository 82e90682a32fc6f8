// Plain stand-in for the Unity engine's math types: Vector3, Quaternion (Euler angles applied
// z, then x, then y, in degrees), Mathf, Rect and a seedable Random.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }

		public float magnitude {
			get { return Mathf.Sqrt (x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this / magnitude : zero; }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp01 (t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		internal static Vector3 Rotate (Quaternion q, Vector3 v) {
			var u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2 * Cross (u, v);
			return v + q.w * t + Cross (u, t);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {

		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion Euler (float x, float y, float z) {
			return Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z);
		}

		static Quaternion Axis (float ax, float ay, float az, float degrees) {
			float half = degrees * Mathf.Deg2Rad / 2, s = Mathf.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, Mathf.Cos (half));
		}

		/// <summary>
		/// Angles in degrees, each from 0 to 360, that Euler turns back into this rotation.
		/// </summary>
		public Vector3 eulerAngles {
			get {
				float sinX = Mathf.Clamp (2 * (x * w - y * z), -1, 1);
				float ex = (float)Math.Asin (sinX), ey, ez = 0;
				if (Mathf.Abs (sinX) > 0.9999f) {
					ey = Mathf.Atan2 (2 * (y * w - x * z), 1 - 2 * (y * y + z * z));
				} else {
					ey = Mathf.Atan2 (2 * (x * z + y * w), 1 - 2 * (x * x + y * y));
					ez = Mathf.Atan2 (2 * (x * y + z * w), 1 - 2 * (x * x + z * z));
				}
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360), Mathf.Repeat (ey * Mathf.Rad2Deg, 360), Mathf.Repeat (ez * Mathf.Rad2Deg, 360));
			}
		}

		public static Quaternion Inverse (Quaternion q) {
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			return Vector3.Rotate (q, v);
		}
	}

	public struct Rect {

		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {

		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Abs (float f) { return Math.Abs (f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Clamp (float value, float min, float max) { return Math.Min (Math.Max (value, min), max); }
		public static float Clamp01 (float value) { return Clamp (value, 0, 1); }

		public static float Repeat (float t, float length) {
			return Clamp (t - Floor (t / length) * length, 0, length);
		}

		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Clamp01 (t);
		}

		// Lerps by the shortest way round.
		public static float LerpAngle (float a, float b, float t) {
			float delta = Repeat (b - a, 360);
			if (delta > 180) {
				delta -= 360;
			}
			return a + delta * Clamp01 (t);
		}
	}

	public static class Random {

		static System.Random random = new System.Random ();

		public static void InitState (int seed) {
			random = new System.Random (seed);
		}

		// Both ends included.
		public static float Range (float min, float max) {
			// NextDouble stays below 1, so max comes out only when the cast to float rounds up,
			// unlike Unity, whose float Range includes max.
			return min + (float)random.NextDouble () * (max - min);
		}

		// The upper end excluded.
		public static int Range (int min, int max) {
			return max > min ? random.Next (min, max) : min;
		}
	}
}
