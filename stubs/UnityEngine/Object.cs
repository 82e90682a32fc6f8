// Plain stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the game's scripts and the example host call. The frame
// loop, levels and messages live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {

		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;

		public string name { get; set; }

		public int GetInstanceID () {
			return id;
		}

		// False for null and for destroyed objects, as in the engine.
		public static implicit operator bool (Object obj) {
			return obj != null && !obj.destroyed;
		}

		public static void Destroy (Object obj) {
			if (obj) {
				Engine.destroyQueue.Add (obj);
			}
		}

		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		/// <summary>
		/// Puts an active copy of a GameObject and its children into the scene. Public fields of
		/// the copied components are copied; references into the original's hierarchy point at
		/// the copy.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Clone ((GameObject)original, map, null);
			foreach (var pair in map) {
				if (pair.Key is Transform || !(pair.Key is Component)) {
					continue;
				}
				// Only public instance fields are copied, and a field holding anything other than
				// an engine Object gets the same reference, so a list ends up shared by original
				// and copy. Unity's Instantiate copies serialized fields instead, which includes
				// private fields marked SerializeField, and it duplicates serialized lists.
				foreach (var field in pair.Key.GetType ().GetFields (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)) {
					object value = field.GetValue (pair.Key);
					Object mapped;
					if (value is Object && map.TryGetValue ((Object)value, out mapped)) {
						value = mapped;
					}
					field.SetValue (pair.Value, value);
				}
			}
			copy.name = original.name + "(Clone)";
			// The root copy is always made active, even when the original is inactive. Unity's
			// Instantiate leaves the clone in the original's active state. Children still keep
			// their own activeSelf from Clone.
			copy.activeSelf = true;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Activate (copy);
			return copy;
		}

		static GameObject Clone (GameObject original, Dictionary<Object, Object> map, Transform parent) {
			var copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.activeSelf = original.activeSelf;
			map [original] = copy;
			map [original.transform] = copy.transform;
			copy.transform.SetParentLocal (parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component component in original.components) {
				if (!(component is Transform)) {
					var c = (Component)Activator.CreateInstance (component.GetType (), true);
					c.gameObject = copy;
					copy.components.Add (c);
					map [component] = c;
				}
			}
			foreach (Transform child in original.transform.children) {
				Clone (child.gameObject, map, copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object {

		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;
		internal bool prefab;

		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// In the scene, not destroyed, and not part of a prefab.
		internal bool inScene {
			get { return !destroyed && !transform.root.gameObject.prefab; }
		}

		public void SetActive (bool value) {
			if (activeSelf != value) {
				var before = new List<GameObject> ();
				foreach (GameObject go in transform.Hierarchy ()) {
					if (go.activeInHierarchy) {
						before.Add (go);
					}
				}
				activeSelf = value;
				if (!value) {
					foreach (GameObject go in before) {
						Engine.SendAll (go, "OnDisable");
					}
				} else {
					Engine.Activate (this);
				}
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			var component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (activeInHierarchy && inScene && !Engine.building && component is Behaviour) {
				Engine.Wake ((Behaviour)(Component)component);
			}
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components) {
				if (component is T && !component.destroyed) {
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the named method, public or not, on every MonoBehaviour of this object.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			if (!Engine.Send (this, methodName, value)) {
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// The first active object in the scene with that name.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && go.inScene && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {

		internal bool awoken;
		internal bool started;

		public bool enabled = true;

		internal bool runs {
			get { return enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {

		public Coroutine StartCoroutine (IEnumerator routine) {
			var coroutine = new Coroutine { routine = routine, owner = this };
			Engine.Step (coroutine);
			return coroutine;
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
	}

	public class WaitForEndOfFrame {
	}

	/// <summary>
	/// Position and rotation, local to the parent; world values are worked out through the
	/// parents so that children follow their object.
	/// </summary>
	public class Transform : Component {

		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal (value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal (Transform value) {
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
			}
			parentTransform = value;
			if (value != null) {
				value.children.Add (this);
			}
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		// A child by name, or a path of names split by '/'.
		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t?.children.Find (c => c.gameObject.name == part);
			}
			return t;
		}

		internal IEnumerable<GameObject> Hierarchy () {
			yield return gameObject;
			foreach (Transform child in children.ToArray ()) {
				foreach (GameObject go in child.Hierarchy ()) {
					yield return go;
				}
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		// Moves along the object's own axes.
		public void Translate (Vector3 translation) {
			position += rotation * translation;
		}

		// Turns about the object's own axes.
		public void Rotate (Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler (eulers.x, eulers.y, eulers.z);
		}

		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			float pitch = Mathf.Atan2 (-d.y, Mathf.Sqrt (d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
			rotation = Quaternion.Euler (pitch, Mathf.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}
}
