// A stand-in for the Unity engine: not Unity, only the members that the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Alive (Object o) => !ReferenceEquals (o, null) && !o.destroyed;

		// As in Unity, a destroyed object counts as null.
		public static bool operator == (Object a, Object b) => (!Alive (a) && !Alive (b)) || ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => Alive (o);
		public override bool Equals (object o) => ReferenceEquals (this, o);
		public override int GetHashCode () => base.GetHashCode ();
		public override string ToString () => name + " (" + GetType ().FullName + ")";

		internal Object Copy () => (Object)MemberwiseClone ();

		/// <summary>
		/// Only a GameObject can be copied here; Unity also takes a component, clones its whole
		/// object and returns the copied component.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject g = ((GameObject)original).Clone (null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		public static void Destroy (Object o) => Engine.destroying.Add (o);

		public static T FindObjectOfType<T> () where T : Object => Engine.Components<T> ().FirstOrDefault ();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		bool active = true;
		internal List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive (bool on) => active = on;

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () => transform.GetComponentInChildren<T> ();
		/// <summary>
		/// Only an exact name matches here, whereas Unity also reads a name with slashes as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.activeInHierarchy && g.name == name);

		// Copies the object with its components and children; the copies wake as new components do.
		internal GameObject Clone (Transform parent) {
			GameObject g = new GameObject (name) { tag = tag, layer = layer, active = active };
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Skip (1)) {
				Component copy = (Component)c.Copy ();
				copy.gameObject = g;
				copy.awake = copy.started = false;
				g.components.Add (copy);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone (g.transform);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return default;
		}

		/// <summary>
		/// Inactive children are searched too here, whereas Unity's default skips them.
		/// </summary>
		public T GetComponentInChildren<T> () {
			T c = GetComponent<T> ();
			foreach (Transform t in transform.children) {
				if (c == null)
					c = t.GetComponentInChildren<T> ();
			}
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (string methodName) => StartCoroutine ((IEnumerator)Engine.Method (this, methodName).Invoke (this, null));
		public void StartCoroutine (IEnumerator routine) => Engine.Run (this, routine);
		public static void print (object message) => Debug.Log (message);
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		// Setting the parent keeps the world pose.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		public void Rotate (float x, float y, float z) => localRotation = localRotation * Quaternion.Euler (new Vector3 (x, y, z));

		public void LookAt (Vector3 target) {
			Vector3 d = target - position;
			float pitch = -System.MathF.Atan2 (d.y, System.MathF.Sqrt (d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler (new Vector3 (pitch, System.MathF.Atan2 (d.x, d.z), 0) * (180 / System.MathF.PI));
		}
	}
}
