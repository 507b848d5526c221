// A stand-in for the Unity engine, not Unity itself: its value types and maths.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString () {
			return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	/// <summary>
	/// Holds Euler angles in degrees: nothing here multiplies rotations.
	/// </summary>
	public struct Quaternion {
		private Vector3 angles;

		/// <summary>
		/// Identity here is the default with all angles zero, so new Quaternion() equals it;
		/// Unity's default Quaternion is all zeros and is not the identity.
		/// </summary>
		public static Quaternion identity {
			get { return new Quaternion(); }
		}

		public Vector3 eulerAngles {
			get { return new Vector3(Mathf.Repeat(angles.x, 360), Mathf.Repeat(angles.y, 360), Mathf.Repeat(angles.z, 360)); }
		}

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { angles = new Vector3(x, y, z) };
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static int Abs (int value) {
			return Math.Abs(value);
		}

		public static float Abs (float value) {
			return Math.Abs(value);
		}

		/// <summary>
		/// The shortest signed angle from current to target, in -180..180.
		/// </summary>
		public static float DeltaAngle (float current, float target) {
			float delta = Repeat(target - current, 360);
			return delta > 180 ? delta - 360 : delta;
		}

		public static float Max (float a, float b) {
			return Math.Max(a, b);
		}

		public static int Min (int a, int b) {
			return Math.Min(a, b);
		}

		public static float Min (float a, float b) {
			return Math.Min(a, b);
		}

		public static float Repeat (float t, float length) {
			return t - (float)Math.Floor(t / length) * length;
		}

		public static int RoundToInt (float f) {
			return (int)Math.Round(f);
		}

		public static float Sign (float f) {
			return f >= 0 ? 1 : -1;
		}
	}

	public static class Random {
		private static System.Random generator = new System.Random();

		/// <summary>
		/// Lies from 0 inclusive to 1 exclusive, as NextDouble gives; Unity's Random.value can also
		/// return 1.
		/// </summary>
		public static float value {
			get { return (float)generator.NextDouble(); }
		}
	}
}
