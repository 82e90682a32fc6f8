// Plain stand-in for the Unity engine's player loop: levels, script messages by reflection,
// frames of 1/30 s, coroutines and end-of-frame destruction. Engine itself is the host's side:
// the host registers level builders, makes prefabs and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		internal static bool building;

		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static readonly List<Coroutine> nextFrame = new List<Coroutine> ();
		static readonly List<Coroutine> endOfFrame = new List<Coroutine> ();
		static string pendingLevel;

		public static void AddLevel (string name, Action builder) {
			levels [name] = builder;
		}

		/// <summary>
		/// An object that the scene does not run; Instantiate puts active copies of it into the
		/// scene.
		/// </summary>
		public static GameObject Prefab (string name) {
			var go = new GameObject (name);
			go.prefab = true;
			return go;
		}

		internal static void RequestLevel (string name) {
			if (levels.ContainsKey (name)) {
				pendingLevel = name;
			} else {
				Debug.Log ("Level '" + name + "' is not in this build, so it was not loaded.");
			}
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, runs the level's builder, then
		/// wakes the new objects: every Awake before any Start.
		/// </summary>
		public static void LoadLevel (string name) {
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.transform.root.gameObject.kept) {
					Remove (go);
				}
			}
			int first = objects.Count;
			building = true;
			try {
				levels [name] ();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.Skip (first).ToArray ()) {
				if (go.inScene && go.activeInHierarchy) {
					WakeObject (go);
				}
			}
		}

		public static void Run (float seconds) {
			for (int i = (int)Math.Round (seconds / FrameTime); i > 0; i--) {
				Frame ();
			}
		}

		public static void Frame () {
			Time.deltaTime = Time.timeScale * FrameTime;
			foreach (Behaviour b in Behaviours ()) {
				if (b.awoken && !b.started && b.runs) {
					b.started = true;
					Call (b, "Start");
				}
			}
			Physics.Step ();
			foreach (Behaviour b in Behaviours ()) {
				if (b.started && b.runs) {
					Call (b, "Update");
				}
			}
			Resume (nextFrame);
			Resume (endOfFrame);
			if (pendingLevel != null) {
				string name = pendingLevel;
				pendingLevel = null;
				LoadLevel (name);
			}
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue [0];
				destroyQueue.RemoveAt (0);
				if (obj is GameObject) {
					Remove ((GameObject)obj);
				} else if (!obj.destroyed) {
					var behaviour = obj as Behaviour;
					if (behaviour != null && behaviour.awoken && behaviour.runs) {
						Call (behaviour, "OnDisable");
					}
					obj.destroyed = true;
					((Component)obj).gameObject.components.Remove ((Component)obj);
				}
			}
		}

		static List<Behaviour> Behaviours () {
			return objects.ToArray ().SelectMany (go => go.components.OfType<Behaviour> ()).ToList ();
		}

		static void Remove (GameObject root) {
			foreach (GameObject go in root.transform.Hierarchy ().ToArray ()) {
				if (go.destroyed) {
					continue;
				}
				if (go.activeInHierarchy) {
					SendAll (go, "OnDisable");
				}
				go.destroyed = true;
				foreach (Component component in go.components) {
					component.destroyed = true;
				}
				objects.Remove (go);
			}
			root.transform.SetParentLocal (null);
		}

		internal static void Activate (GameObject root) {
			if (!building && root.inScene) {
				foreach (GameObject go in root.transform.Hierarchy ()) {
					if (go.activeInHierarchy) {
						WakeObject (go);
					}
				}
			}
		}

		static void WakeObject (GameObject go) {
			foreach (Behaviour b in go.components.OfType<Behaviour> ().ToArray ()) {
				Wake (b);
			}
		}

		// Awake on the first activation, then OnEnable.
		internal static void Wake (Behaviour b) {
			if (!b.awoken) {
				b.awoken = true;
				Call (b, "Awake");
			}
			if (b.enabled && !b.destroyed) {
				Call (b, "OnEnable");
			}
		}

		// A lifecycle message to the awake, enabled behaviours of one object.
		internal static void SendAll (GameObject go, string method) {
			foreach (Behaviour b in go.components.OfType<Behaviour> ().ToArray ()) {
				if (b.awoken && b.enabled && !b.destroyed) {
					Call (b, method);
				}
			}
		}

		/// <summary>
		/// Calls a method, public or not, on every MonoBehaviour of the object; false when none
		/// has it.
		/// </summary>
		internal static bool Send (GameObject go, string method, object arg) {
			bool found = false;
			foreach (Component c in go.components.ToArray ()) {
				MethodInfo m = c is MonoBehaviour && !c.destroyed ? Method (c.GetType (), method) : null;
				if (m != null) {
					found = true;
					Invoke (c, m, arg);
				}
			}
			return found;
		}

		static void Call (Behaviour b, string method) {
			MethodInfo m = Method (b.GetType (), method);
			if (m != null) {
				Invoke (b, m, null);
			}
		}

		static MethodInfo Method (Type type, string name) {
			MethodInfo m;
			if (!methods.TryGetValue ((type, name), out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethod (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				}
				methods [(type, name)] = m;
			}
			return m;
		}

		// An exception in a script is printed and the frame goes on, as in the engine.
		static void Invoke (object target, MethodInfo m, object arg) {
			try {
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : new [] { arg });
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
		}

		static void Report (Exception e) {
			Debug.Log (e.GetType ().Name + ": " + e.Message + " in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name);
		}

		internal static void Step (Coroutine c) {
			try {
				if (c.owner && c.routine.MoveNext ()) {
					(c.routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add (c);
				}
			} catch (Exception e) {
				Report (e);
			}
		}

		static void Resume (List<Coroutine> list) {
			Coroutine[] waiting = list.ToArray ();
			list.Clear ();
			foreach (Coroutine c in waiting) {
				Step (c);
			}
		}
	}
}
