// A stand-in for the Unity engine: not Unity, only the members that the game's scripts call.
using System;
using System.Linq;

namespace UnityEngine {

	public class Collider : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3 (1, 1, 1);
		public Vector3 center;

		// The box turned by its transform, bounded on the world axes.
		internal void Bounds (out Vector3 min, out Vector3 max) {
			Quaternion r = transform.rotation;
			Vector3[] half = { r * new Vector3 (size.x / 2, 0, 0), r * new Vector3 (0, size.y / 2, 0), r * new Vector3 (0, 0, size.z / 2) };
			Vector3 reach = new Vector3 (half.Sum (v => MathF.Abs (v.x)), half.Sum (v => MathF.Abs (v.y)), half.Sum (v => MathF.Abs (v.z)));
			Vector3 middle = transform.position + r * center;
			min = middle - reach;
			max = middle + reach;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public static class LayerMask {
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer (string layerName) => Array.IndexOf (builtIn, layerName);
	}

	public static class Physics {
		// The nearest collider box that the ray meets within maxDistance; a box that holds the
		// ray's origin is not hit.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (BoxCollider c in Engine.Colliders ()) {
				c.Bounds (out Vector3 min, out Vector3 max);
				float near = 0, far = float.MaxValue;
				bool inside = true;
				for (int i = 0; i < 3; i++) {
					float o = ray.origin [i], d = ray.direction [i];
					inside &= o >= min [i] && o <= max [i];
					if (d == 0) {
						if (o < min [i] || o > max [i])
							far = -1;
					} else {
						float toMin = (min [i] - o) / d, toMax = (max [i] - o) / d;
						near = MathF.Max (near, MathF.Min (toMin, toMax));
						far = MathF.Min (far, MathF.Max (toMin, toMax));
					}
				}
				if (!inside && near <= far && near <= hitInfo.distance)
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast (new Ray (origin, direction), out hitInfo, maxDistance);
	}
}
