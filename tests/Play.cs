using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example does: a fresh start of the page, then typed commands.
/// </summary>
static class Play {

	static List<(FieldInfo field, object value)> firstValues;

	public static StringWriter output;

	/// <summary>
	/// Starts the game as on a new page load: every static of the game, the stand-ins and the
	/// example is put back to its first value. The saved progress is kept in prefs.
	/// </summary>
	public static void Start (string prefs = null) {
		if (firstValues == null) {
			firstValues = new List<(FieldInfo, object)> ();
			foreach (Type type in new [] { typeof (GameVar), typeof (Engine), typeof (Scene) }.SelectMany (t => t.Assembly.GetTypes ())) {
				if (!type.IsGenericTypeDefinition) {
					RuntimeHelpers.RunClassConstructor (type.TypeHandle);
					foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!field.IsLiteral) {
							object value = field.GetValue (null);
							firstValues.Add ((field, value is Array ? ((Array)value).Clone () : value));
						}
					}
				}
			}
		}
		foreach (var (field, value) in firstValues) {
			object now = field.GetValue (null);
			if (now is IEnumerable && !(now is Array) && !(now is string)) {
				now.GetType ().GetMethod ("Clear").Invoke (now, null);
			} else if (!field.IsInitOnly) {
				field.SetValue (null, value is Array ? ((Array)value).Clone () : value);
			}
		}
		UnityEngine.Random.InitState (1);
		PlayerPrefs.path = prefs ?? Path.GetTempFileName ();
		output = new StringWriter ();
		Console.SetOut (output);
		Scene.Start ();
	}

	public static void Do (params string[] commands) {
		foreach (string command in commands) {
			Program.Run (command);
		}
	}

	// The value of one line of "show".
	public static string Show (string name) {
		return Program.Show ().Split ('\n').First (line => line.StartsWith (name + ": ")).Substring (name.Length + 2);
	}

	// Play clicked and the intro over: live play.
	public static void Live () {
		Do ("send Canvas ClickPlay", "wait 3.1");
	}

	public static void SignIn () {
		Do ("send GameJolt MyMethodToCall ann:token1");
	}

	// Runs frames until the condition holds, for at most that many seconds.
	public static bool Until (Func<bool> condition, float seconds) {
		for (int i = 0; i < seconds * 30 && !condition (); i++) {
			Engine.Frame ();
		}
		return condition ();
	}

	// Live play, driven straight on into the building, until the Busted screen opens.
	public static bool ToBusted () {
		Live ();
		bool shown = Until (() => Scene.busted.activeSelf, 20);
		Engine.Frame ();
		return shown;
	}

	public static int Count (string name) {
		return Engine.objects.Count (go => go.name == name);
	}

	public static T Get<T> (GameObject go) where T : Component {
		return go.GetComponent<T> ();
	}

	// A private field of a script, read as the engine's inspector would.
	public static T Field<T> (object target, string name) {
		return (T)target.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue (target);
	}
}
