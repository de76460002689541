// A stand-in for the Unity engine: not Unity, only the members that the game's scripts call.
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

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);

		/// <summary>
		/// Any index other than 0 or 1 gives z here, whereas Unity's indexer throws for indexes
		/// outside 0 to 2.
		/// </summary>
		internal float this [int i] => i == 0 ? x : i == 1 ? y : z;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;

		public float sqrMagnitude => x * x + y * y + z * z;

		public void Set (float x, float y, float z) => this = new Vector3 (x, y, z);

		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		static Quaternion Turn (float degrees, Vector3 axis) {
			float s = MathF.Sin (degrees * MathF.PI / 360);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, MathF.Cos (degrees * MathF.PI / 360));
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler (Vector3 euler) => Turn (euler.y, Vector3.up) * Turn (euler.x, new Vector3 (1, 0, 0)) * Turn (euler.z, Vector3.forward);

		internal static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public Vector3 eulerAngles {
			get {
				float ex = MathF.Asin (Math.Clamp (-2 * (y * z - w * x), -1, 1));
				float ey = MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				Vector3 e = new Vector3 (ex, ey, ez) * (180 / MathF.PI) + new Vector3 (360, 360, 360);
				return new Vector3 (e.x % 360, e.y % 360, e.z % 360);
			}
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Cross (u, v) * 2;
			return v + t * q.w + Cross (u, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			// A zero direction gives NaN parts here, whereas Unity normalizes it to a zero vector.
			this.direction = direction * (1 / MathF.Sqrt (direction.sqrMagnitude));
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public struct Color {
		public float r, g, b;

		public Color (float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}
}
