// A stand-in for the Unity engine: the host's side, playing Unity's player loop over the objects
// that a scene (here, code) has made.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> destroying = new List<Object> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static int frame;

		internal static List<T> Components<T> () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToList ();
		internal static List<BoxCollider> Colliders () => Components<BoxCollider> ().Where (c => c.enabled).ToList ();

		internal static MethodInfo Method (MonoBehaviour b, string name) => b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		// As in Unity, an exception in a message is logged and the frame goes on.
		static void Send (MonoBehaviour b, string message, params object[] args) {
			try {
				Method (b, message)?.Invoke (b, args);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}

		static void Broadcast (string message) {
			foreach (MonoBehaviour b in Components<MonoBehaviour> ().Where (b => b.started && b.enabled))
				Send (b, message);
		}

		// A coroutine runs at once to its first yield, then from the frame after whenever its wait is over.
		internal static void Run (MonoBehaviour owner, IEnumerator body) => Step (new Routine { owner = owner, body = body });

		static void Step (Routine r) {
			routines.Remove (r);
			if (r.owner.destroyed || !r.body.MoveNext ())
				return;
			r.wait = (r.body.Current as WaitForSeconds)?.seconds ?? 0;
			r.frame = frame;
			routines.Add (r);
		}

		// The side of a trigger contact: the collider's object and the object of its Rigidbody hear the other.
		static void Hear (Collider self, Collider other, string message) {
			Rigidbody body = self.GetComponentInParent<Rigidbody> ();
			GameObject[] hearers = body != null ? new[] { self.gameObject, body.gameObject } : new[] { self.gameObject };
			foreach (MonoBehaviour b in hearers.Distinct ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ())
				Send (b, message, other);
		}

		static bool Meet (BoxCollider a, BoxCollider b) {
			a.Bounds (out Vector3 aMin, out Vector3 aMax);
			b.Bounds (out Vector3 bMin, out Vector3 bMax);
			return Enumerable.Range (0, 3).All (i => aMin [i] < bMax [i] && bMin [i] < aMax [i]);
		}

		public static void Frame (float seconds) {
			frame++;
			// Awake waits for the next Frame here, whereas Unity calls it as soon as a component
			// is added to an active object.
			foreach (MonoBehaviour b in Components<MonoBehaviour> ().Where (b => !b.awake)) {
				b.awake = true;
				Send (b, "Awake");
			}
			foreach (MonoBehaviour b in Components<MonoBehaviour> ().Where (b => b.enabled && !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Broadcast ("Update");
			foreach (Routine r in routines.ToList ()) {
				if (r.frame < frame && (r.wait -= Time.deltaTime) <= 0)
					Step (r);
			}
			Broadcast ("LateUpdate");
			// Each body moves only by its velocity here, without the gravity that Unity's
			// Rigidbody applies by default.
			foreach (Rigidbody body in Components<Rigidbody> ())
				body.transform.position += body.velocity * Time.deltaTime;

			List<BoxCollider> colliders = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					// Any pair of enabled box colliders that includes a trigger meets here; Unity
					// also needs a Rigidbody on one of the two.
					if ((colliders [i].isTrigger || colliders [j].isTrigger) && Meet (colliders [i], colliders [j]))
						now.Add ((colliders [i], colliders [j]));
				}
			}
			foreach ((Collider a, Collider b) in now.Except (touching)) {
				Hear (a, b, "OnTriggerEnter");
				Hear (b, a, "OnTriggerEnter");
			}
			foreach ((Collider a, Collider b) in touching.Except (now).Where (p => colliders.Contains (p.Item1) && colliders.Contains (p.Item2))) {
				Hear (a, b, "OnTriggerExit");
				Hear (b, a, "OnTriggerExit");
			}
			touching = now;

			foreach (Object o in destroying.ToList ())
				Kill (o);
			destroying.Clear ();
		}

		static void Kill (Object o) {
			o.destroyed = true;
			if (o is GameObject g) {
				objects.Remove (g);
				foreach (Component c in g.components)
					c.destroyed = true;
				foreach (Transform t in g.transform.children)
					Kill (t.gameObject);
			}
		}

		// Destroys every object so that a fresh scene can be built.
		public static void Unload () {
			foreach (GameObject g in objects.ToList ())
				Kill (g);
			routines.Clear ();
			touching.Clear ();
			destroying.Clear ();
			Time.time = 0;
			Time.timeScale = 1;
		}
	}
}
