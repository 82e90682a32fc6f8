/*
 * Runs the game as a console program: Main builds and starts the scene, then hands each line of
 * standard input to Run until input ends. Run splits a line into at most four words and picks a
 * command by its first word together with the word count, so a known command with too many or too
 * few words falls through to the unknown-command message. Show reads the objects that Scene keeps
 * in static fields and builds a multi-line report of the game's state.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game and runs one command a line from standard input, until its end:
/// wait S, axis NAME V, button NAME 0|1, send OBJECT METHOD [ARG], show.
/// </summary>
public static class Program {

	public static void Main () {
		Scene.Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	public static void Run (string line) {
		// With a limit of four, the fourth word keeps the rest of the line, spaces included, so a
		// send argument may hold spaces.
		string[] words = line.Trim ().Split (' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		// For example "wait 1.5" gives the key "wait 2" and runs Engine.Run(1.5); float.Parse
		// throws on text that is not a number, and nothing here catches it.
		switch (words [0] + " " + words.Length) {
		case "wait 2":
			Engine.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
			break;
		case "axis 3":
			Input.SetAxis (words [1], float.Parse (words [2], CultureInfo.InvariantCulture));
			break;
		case "button 3":
			Input.SetButton (words [1], words [2] == "1");
			break;
		case "send 3":
		case "send 4":
			GameObject go = GameObject.Find (words [1]);
			if (go == null) {
				Console.WriteLine ("no object " + words [1]);
			} else {
				go.SendMessage (words [2], words.Length > 3 ? words [3] : null);
			}
			break;
		case "show 1":
			Console.Write (Show ());
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}

	/// <summary>
	/// What the screen shows, one "name: value" line each.
	/// </summary>
	public static string Show () {
		GameObject[] screens = { Scene.mainMenu, Scene.hudGame, Scene.pause, Scene.busted, Scene.pauseBt };
		GameObject camera = Scene.cameraMenu.activeSelf ? Scene.cameraMenu : Scene.cameraGame;
		AudioSource music = GameVar.musicLoop;
		Transform car = Scene.player.transform;
		return string.Join ("\n",
			"status: " + (GameVar.gameStatus == string.Empty ? "live" : GameVar.gameStatus),
			"paused: " + GameVar.isPaused + " (time scale " + Time.timeScale.ToString (CultureInfo.InvariantCulture) + ")",
			"screens: " + string.Join (" ", screens.Where (s => s.activeSelf).Select (s => s.name)),
			"camera: " + camera.name + " at " + camera.transform.position,
			"timer: " + Scene.timer.text,
			"busted: time " + Scene.bustedTime.text + ", record " + Scene.bustedRecord.text,
			"player: " + (Scene.player.activeSelf ? car.position + " heading " + car.eulerAngles.y.ToString ("F1", CultureInfo.InvariantCulture) : "not in play"),
			"music: " + (music == null ? "none" : music.clip.name + (music.isPlaying ? ", playing" : ", stopped") + ", pitch " + music.pitch.ToString ("F2", CultureInfo.InvariantCulture)),
			"signed in: " + GameVar.isGameCenter + (GJAPI.User != null ? " (Game Jolt user " + GJAPI.User + ")" : string.Empty),
			"plays: " + GameVar.replayCont,
			"fps: " + Scene.fps.text) + "\n";
	}
}
