// Plain stand-in for the Unity engine's services: Time, Application (the web page's calls are
// printed), Input set by the host, Screen, Debug, PlayerPrefs in a small text file, audio that
// keeps its state, Camera, Texture2D and Sprite. No sound and no renderer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static float timeScale { get; set; } = 1;
	}

	public static class Application {

		public static int targetFrameRate { get; set; }

		// The page the game runs on.
		public static string absoluteURL = "http://localhost/minicity/";

		public static void LoadLevel (string name) {
			Engine.RequestLevel (name);
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("OpenURL " + url);
		}

		public static void ExternalEval (string script) {
			Console.WriteLine ("ExternalEval " + script);
		}

		public static void ExternalCall (string functionName, params object[] args) {
			Console.WriteLine ("ExternalCall " + functionName + "(" + string.Join (", ", args) + ")");
		}
	}

	public static class Input {

		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly HashSet<string> buttons = new HashSet<string> ();

		// The host's side: what the player holds.
		public static void SetAxis (string axisName, float value) {
			axes [axisName] = value;
		}

		public static void SetButton (string buttonName, bool down) {
			if (down) {
				buttons.Add (buttonName);
			} else {
				buttons.Remove (buttonName);
			}
		}

		/// <summary>
		/// An axis the host never set gives 0 here, unlike Unity, which throws an ArgumentException
		/// for an axis not set up in its input settings.
		/// </summary>
		public static float GetAxis (string axisName) {
			float value;
			return axes.TryGetValue (axisName, out value) ? value : 0;
		}

		/// <summary>
		/// An unknown button name gives false here, unlike Unity, which throws an ArgumentException
		/// for a button not set up.
		/// </summary>
		public static bool GetButton (string buttonName) {
			return buttons.Contains (buttonName);
		}
	}

	public enum ScreenOrientation {
		Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation
	}

	public static class Screen {
		/// <summary>
		/// A fixed size, unlike Unity, which reports the current window or screen.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 600; } }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// Keys kept as "key=value" lines in a text file, written by Save.
	/// </summary>
	public static class PlayerPrefs {

		static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> keys;

		public static string path {
			get { return file; }
			set { file = value; keys = null; }
		}

		static Dictionary<string, string> Keys () {
			if (keys == null) {
				keys = File.Exists (file) ? File.ReadAllLines (file).Select (line => line.Split ('=', 2)).Where (kv => kv.Length == 2).ToDictionary (kv => kv [0], kv => kv [1]) : new Dictionary<string, string> ();
			}
			return keys;
		}

		public static void SetFloat (string key, float value) {
			Keys () [key] = value.ToString ("R", CultureInfo.InvariantCulture);
		}

		public static void SetInt (string key, int value) {
			Keys () [key] = value.ToString (CultureInfo.InvariantCulture);
		}

		public static float GetFloat (string key) {
			float value;
			string text;
			return Keys ().TryGetValue (key, out text) && float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static int GetInt (string key) {
			int value;
			string text;
			return Keys ().TryGetValue (key, out text) && int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static void Save () {
			File.WriteAllLines (file, Keys ().Select (kv => kv.Key + "=" + kv.Value));
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {

		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Only sets the flag: isPlaying stays true until Stop, unlike Unity, where it turns false
		/// when a clip that does not loop ends.
		/// </summary>
		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class Camera : Behaviour {

		// The first running camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera camera = go.GetComponent<Camera> ();
					if (camera != null && go.tag == "MainCamera" && camera.runs) {
						return camera;
					}
				}
				return null;
			}
		}
	}

	public enum TextureFormat {
		RGB24
	}

	public class Texture2D : Object {

		public int width { get; private set; }
		public int height { get; private set; }

		// Whether the screen has been read into this texture; there is no renderer to read from.
		public bool screenRead { get; private set; }

		public Texture2D (int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}

		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps) {
			screenRead = true;
			Debug.Log ("The screen was read into a " + width + "x" + height + " texture.");
		}

		public void Apply () {
		}
	}

	public class Sprite : Object {
	}
}
