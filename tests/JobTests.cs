/*
 * Each test plays one feature of the game from a fresh page load. Play.Start resets every static
 * and builds the scene, Do feeds the same typed commands the example host takes, and Show reads
 * one line of the host's status report. Waits are in seconds of game time. Until and ToBusted run
 * frames one at a time until a condition holds. All tests share statics, the console writer and
 * the prefs path, so each one begins with Start and relies on the parallelism that Play switches
 * off.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test a job of the game, played from the example's scene as a player does.
/// </summary>
public class JobTests {

	[Fact]
	public void Job01_MainMenuAtFirstStart () {
		Start ();
		Assert.Equal ("MainMenu", Show ("screens"));
		Assert.Equal ("menu, playing, pitch 1.00", Show ("music"));
		Transform camera = Scene.cameraMenu.transform;
		Vector3 before = camera.position;
		Do ("wait 2");
		Assert.StartsWith ("CameraMenu", Show ("camera"));
		Assert.True ((camera.position - before).magnitude > 1);
		// Both vectors have length 1, so a gap under 0.05 between them means the camera points
		// within about 0.05 radians (roughly 3 degrees) of the world origin.
		Vector3 toCentre = (Vector3.zero - camera.position).normalized, looking = camera.rotation * Vector3.forward;
		Assert.True ((toCentre - looking).magnitude < 0.05f);
	}

	[Fact]
	public void Job02_PlayStopsTheMenuMusicAndCountsAPlay () {
		Start ();
		Do ("send Canvas ClickPlay");
		Assert.Equal ("menu, stopped, pitch 1.00", Show ("music"));
		Assert.Equal ("HUDGame", Show ("screens"));
		Assert.StartsWith ("CameraGame", Show ("camera"));
		// The play is counted when Play is clicked, not when the run ends, and it is already in
		// the prefs file at that point.
		Assert.Equal ("1", Show ("plays"));
		Assert.Contains ("replayCont=1", File.ReadAllText (PlayerPrefs.path));
	}

	[Fact]
	public void Job03_IntroHandsOverToLivePlay () {
		Start ();
		// The intro runs on a clock from the click. By 1.1 s the bank has been swapped for its
		// exploded form, the explosion is showing and the first button is at full alpha, but the
		// player is still out of play.
		Do ("send Canvas ClickPlay", "wait 1.1");
		Assert.False (Scene.bank.activeSelf);
		Assert.True (Scene.bankExploded.activeSelf && Scene.introExplosion.activeSelf);
		Assert.Equal (1, Scene.buttonA.targetAlpha);
		Assert.Equal ("not in play", Show ("player"));
		Do ("wait 1");
		Assert.True (Scene.player.activeSelf);
		Assert.Equal ("in game, playing, pitch 1.00", Show ("music"));
		Assert.Equal ("Intro", Show ("status"));
		Do ("wait 1");
		// About 3 s after the click the status turns live, which is why Live waits 3.1 s.
		Assert.Equal ("live", Show ("status"));
		Assert.Equal ("HUDGame PauseBt", Show ("screens"));
		Do ("wait 1");
		// The timer prints minutes, seconds and hundredths, the last as three digits. Hundredths
		// stay under 100, so the third field is 000 to 099, and about 1 s into live play it reads
		// 00:01.
		Assert.Matches ("^00:01:0[0-9]{2}$", Show ("timer"));
		Do ("wait 6");
		// About 9 s after the click both on-screen buttons are hidden.
		Assert.False (Scene.buttonA.gameObject.activeSelf || Scene.buttonB.gameObject.activeSelf);
	}

	[Fact]
	public void Job04_DriveAndSteer () {
		Start ();
		Live ();
		var driver = Get<PlayerController> (Scene.player);
		Transform car = Scene.player.transform, camera = Scene.cameraGame.transform;
		float speed = Field<float> (driver, "speed");
		Do ("wait 0.5");
		Assert.True (Field<float> (driver, "speed") > speed);
		Assert.True (driver.sfxMotor.pitch > 0.8f);
		// The camera must stay left of the car by at least 4.5 units in x, sit within 1.5 units of
		// 5 units behind it in z, and be higher than 8.5.
		Assert.True ((camera.position.x - car.position.x + 5) < 0.5f && Mathf.Abs (camera.position.z - car.position.z + 5) < 1.5f);
		Assert.True (camera.position.y > 8.5f);
		// Steering right for 0.4 s must turn the heading to between 1 and 90 degrees and move the
		// car right. The skid sound starts only after 0.7 s of steering, and at that point the
		// body leans 5 to 15 degrees about its local z axis.
		Do ("axis Horizontal 1", "wait 0.4");
		Assert.InRange (car.eulerAngles.y, 1, 90);
		Assert.True (car.position.x > 0.1f);
		Assert.False (driver.sfxDerrape.isPlaying);
		Do ("wait 0.3");
		Assert.True (driver.sfxDerrape.isPlaying);
		Assert.InRange (driver.playerObject3D.transform.localEulerAngles.z, 5, 15);
		float heading = car.eulerAngles.y;
		Do ("axis Horizontal -1", "wait 0.6");
		Assert.True (car.eulerAngles.y < heading);
		Do ("axis Horizontal 0", "wait 2");
		heading = car.eulerAngles.y;
		Do ("wait 0.5");
		// Once the axis is back at 0 and 2 s have passed, the heading changes by less than a
		// degree over half a second and the body lean is back to exactly 0.
		Assert.InRange (car.eulerAngles.y - heading, -1, 1);
		Assert.Equal (0, driver.playerObject3D.transform.localEulerAngles.z);
	}

	[Fact]
	public void Job05_TimerAndTimeTrophies () {
		Start ();
		SignIn ();
		Live ();
		// Holding right keeps the car away from the building straight ahead, which ToBusted drives
		// into, so the run survives long enough for the timer checks.
		Do ("axis Horizontal 1", "wait 4.9");
		Assert.Matches ("^00:04:0[0-9]{2}$", Show ("timer"));
		Assert.Empty (GJAPI.Trophies.achieved);
		Do ("wait 0.2");
		Assert.Equal (new uint[] { 16923 }, GJAPI.Trophies.achieved);
		Do ("wait 115");
		Assert.Equal ("live", Show ("status"));
		Assert.StartsWith ("02:00:", Show ("timer"));
		// Live play here lasts 4.9 + 0.2 + 115 = 120.1 s, so the timer must start with 02:00. The
		// ids must have arrived in this order, one more at each later time mark.
		Assert.Equal (new uint[] { 16923, 16924, 16925, 16926, 16927 }, GJAPI.Trophies.achieved);
	}

	[Fact]
	public void Job06_TurboPadAndRamp () {
		Start ();
		Live ();
		var driver = Get<PlayerController> (Scene.player);
		Do ("wait 1.6");
		Assert.Equal (0, Field<float> (driver, "turboSpeed"));
		Do ("wait 0.4");
		// Going straight, the turbo value is still 0 at 1.6 s of live play and is 5 by 2.0 s, with
		// the speed already past 13.5.
		Assert.Equal (5, Field<float> (driver, "turboSpeed"));
		Assert.True (Field<float> (driver, "speed") > 13.5f);
		Assert.True (Count ("Turbo(Clone)") > 0);
		Do ("wait 1.2");
		Assert.True (Scene.player.transform.position.y > 2);
		Do ("wait 1.7");
		Assert.True (Get<CharacterController> (Scene.player).isGrounded);
		// About 2.9 s after the turbo the car has flown above y = 2 and landed again, back on the
		// floor at y = 0.5 to two decimals.
		Assert.Equal (0.5f, Scene.player.transform.position.y, 2);
	}

	[Fact]
	public void Job07_PoliceCarWakesAndChases () {
		Start ();
		Live ();
		var cop = Get<CopController> (Scene.cop1);
		Do ("wait 1.5");
		Assert.False (Get<AudioSource> (Scene.cop1).isPlaying);
		Do ("wait 0.8");
		// The first police car's siren is silent at 1.5 s of live play and sounding by 2.3 s. Its
		// activator is hidden by then, and the gap to the player keeps shrinking.
		Assert.True (Get<AudioSource> (Scene.cop1).isPlaying);
		Assert.False (cop.activator.activeSelf);
		float distance = (Scene.cop1.transform.position - Scene.player.transform.position).magnitude;
		Do ("wait 0.5");
		Assert.True ((Scene.cop1.transform.position - Scene.player.transform.position).magnitude < distance);
	}

	[Fact]
	public void Job08_HelicopterClimbsChasesAndFires () {
		Start ();
		Live ();
		// Both police cars are switched off so that only the helicopter chases the player.
		Scene.cop1.SetActive (false);
		Scene.cop2.SetActive (false);
		Do ("wait 3.7", "axis Horizontal 1");
		Assert.True (Scene.copter.transform.position.y > 0.5f);
		Do ("wait 2.3");
		Assert.Equal (4.7f, Scene.copter.transform.position.y, 3);
		Do ("wait 0.4");
		// Bullets must be fired in pairs, so the count is even. At least one bullet is already
		// below y = 4, so it has dropped from the 4.7 cruise height.
		Assert.True (Count ("Bullet(Clone)") >= 4 && Count ("Bullet(Clone)") % 2 == 0);
		Assert.Contains (Engine.objects, go => go.name == "Bullet(Clone)" && go.transform.position.y < 4);
		Do ("wait 0.5");
		Assert.True (Count ("Explosion(Clone)") > 0);
		// The helicopter's home x is -15 (see the fuel test), so x past -14 shows it has left
		// home.
		Assert.True (Scene.copter.transform.position.x > -14);
	}

	[Fact]
	public void Job09_TrafficDrivesToItsNodesInOrderAndLoops () {
		Start ();
		var car = Get<CarHuman> (Scene.traffic);
		var reached = new System.Collections.Generic.List<int> ();
		// Traffic runs without Play being clicked. The loop allows at most 600 steps of 0.1 s, or
		// 60 s, and stops as soon as five node changes are seen.
		for (int i = 0; i < 600 && reached.Count < 5; i++) {
			int node = Field<int> (car, "currentNode");
			Do ("wait 0.1");
			if (Field<int> (car, "currentNode") != node) {
				reached.Add (Field<int> (car, "currentNode"));
				// When the target node changes, the car must be within 3 units of the node it was
				// heading for.
				Assert.True ((Scene.traffic.transform.position - car.Nodes [node].transform.position).magnitude < 3);
			}
		}
		// After node 3 the index goes back to 0, so the route loops over four nodes.
		Assert.Equal (new [] { 1, 2, 3, 0, 1 }, reached);
	}

	[Fact]
	public void Job10_CrashingEndsTheRunInSlowMotion () {
		Start ();
		Live ();
		// Driving straight without steering must lose within 10 s, which is at most 300 frames in
		// Until.
		Assert.True (Until (() => GameVar.gameStatus == GameVar.LOSEGAME, 10));
		Do ("wait 0.1");
		GameObject thrown = Engine.objects.Single (go => go.name == "Prota(Clone)");
		Assert.Same (thrown.transform, Get<CameraFollow> (Scene.cameraGame).target);
		// While the thrown driver is in the air, the camera follows the Prota clone and the game
		// runs at half speed.
		Assert.Equal (0.5f, Time.timeScale);
		Do ("wait 1");
		Assert.True (GameVar.musicLoop.pitch < 1);
		Assert.True (thrown.transform.position.y > 2);
		Assert.False (Scene.busted.activeSelf);
		Assert.True (Until (() => Scene.busted.activeSelf, 10));
		// By the time the Busted screen opens, normal speed is back and a screenshot has been
		// read.
		Assert.Equal (1, Time.timeScale);
		Assert.True (GameVar.imageShot.screenRead);
	}

	[Fact]
	public void Job11_BustedScreenShowsTimeAndRecord () {
		Start ();
		ToBusted ();
		string time = string.Format ("{0:00}:{1:00}:{2:000}", GameVar.minutes, GameVar.secs, (int)GameVar.mili);
		Assert.Equal ("time " + time + ", record " + time, Show ("busted"));
		var score = GJAPI.Scores.sent.Single ();
		Assert.Equal ("Guest", score.name);
		// The score's sort value is the run in hundredths. For example, 00:07:045 gives 45 + 7 ×
		// 100 + 0 × 6000 = 745.
		Assert.Equal ((uint)(GameVar.mili + GameVar.secs * 100 + GameVar.minutes * 6000), score.sort);
		Assert.Contains ("r_secs=" + GameVar.secs, File.ReadAllText (PlayerPrefs.path));
	}

	[Fact]
	public void Job12_PauseAndContinue () {
		Start ();
		Live ();
		Do ("send Canvas ClickPause", "wait 0.1");
		// Pausing sets the time scale to 0.01 rather than 0. Player, traffic and timer must still
		// stay exactly where they were over a second of waiting.
		Assert.Equal ("True (time scale 0.01)", Show ("paused"));
		Assert.Equal ("Pause PauseBt", Show ("screens"));
		Assert.Equal (0, Get<PlayerController> (Scene.player).sfxMotor.volume);
		string where = Show ("player"), timer = Show ("timer");
		Transform traffic = Scene.traffic.transform;
		Vector3 trafficAt = traffic.position, trafficHeading = traffic.eulerAngles;
		Do ("wait 1");
		Assert.Equal (where, Show ("player"));
		Assert.Equal (trafficAt, traffic.position);
		Assert.Equal (trafficHeading, traffic.eulerAngles);
		Assert.Equal (timer, Show ("timer"));
		Do ("send Canvas ClickContinue", "wait 0.1");
		Assert.Equal ("False (time scale 1)", Show ("paused"));
		Assert.Equal ("HUDGame PauseBt", Show ("screens"));
		Assert.NotEqual (where, Show ("player"));
	}

	[Fact]
	public void Job13_RetryGoesStraightIntoTheIntro () {
		Start ();
		SignIn ();
		ToBusted ();
		// The busted line reads "time …, record …", so index 1 is the whole "record …" part.
		string record = Show ("busted").Split (", ") [1];
		Do ("send Canvas ClickRetry", "wait 0.1");
		Assert.Equal ("HUDGame", Show ("screens"));
		Assert.StartsWith ("CameraGame", Show ("camera"));
		Assert.Equal ("Intro", Show ("status"));
		Assert.Equal ("2", Show ("plays"));
		Assert.Equal ("True (Game Jolt user ann)", Show ("signed in"));
		Do ("wait 3");
		Assert.Equal ("live", Show ("status"));
		Do ("send Canvas ClickPause", "send PauseMenu ClickRetry", "wait 0.1");
		Assert.Equal ("Intro", Show ("status"));
		Assert.Equal ("False (time scale 1)", Show ("paused"));
		Assert.True (ToBusted ());
		// A second identical straight run must leave the record line unchanged.
		Assert.Equal (record, Show ("busted").Split (", ") [1]);
	}

	[Fact]
	public void Job14_QuitAsksForALevelThisBuildLacks () {
		Start ();
		Live ();
		Do ("send PauseMenu ClickQuit", "wait 0.1");
		// Quit only logs that the level is missing. The canvas survives and the current level
		// stays 1.
		Assert.Contains ("Level 'MenuMain' is not in this build", output.ToString ());
		Assert.True (Scene.canvas);
		Assert.Equal (1, GameVar.currentLevel);
	}

	[Fact]
	public void Job15_ShareOpensTheNetworksSharePage () {
		Start ();
		Do ("send Canvas ShareTwitter", "send PauseMenu ClickTwitter", "send Canvas ShareFacebook", "send PauseMenu ClickFacebook");
		string page = System.Uri.EscapeDataString (Application.absoluteURL);
		// Each share click must print exactly one window.open line, in command order: the first
		// two for Twitter and the last two for Facebook, with the page address escaped.
		string[] lines = output.ToString ().Split ('\n').Where (line => line.Contains ("window.open")).ToArray ();
		Assert.Equal (4, lines.Length);
		Assert.All (lines.Take (2), line => Assert.Equal ("ExternalEval window.open('https://twitter.com/intent/tweet?url=" + page + "','_top')", line));
		Assert.All (lines.Skip (2), line => Assert.Equal ("ExternalEval window.open('https://www.facebook.com/sharer/sharer.php?u=" + page + "','_top')", line));
	}

	[Fact]
	public void Job16_SignInFromThePage () {
		Start ();
		Do ("send MyUnityObject OnKongregateAPILoaded 7|ann|tok");
		Assert.Equal ("True", Show ("signed in"));
		Start ();
		// A fresh Start resets the sign-in, and the new page load asks Game Jolt for the user
		// again.
		Assert.Contains ("ExternalCall GJAPI_AuthUser(GameJolt, MyMethodToCall)", output.ToString ());
		SignIn ();
		Assert.Equal ("True (Game Jolt user ann)", Show ("signed in"));
		Assert.Contains ("Game Jolt: welcome, ann!", output.ToString ());
	}

	[Fact]
	public void Job17_LeaderboardsAndTrophiesForTheSignedIn () {
		Start ();
		Do ("send Canvas ClickLeaderboards", "send Canvas ClickAchievements");
		// Before sign-in these buttons must print nothing about Game Jolt.
		Assert.DoesNotContain ("Game Jolt", output.ToString ());
		SignIn ();
		Do ("send Canvas ClickLeaderboards", "send Canvas ClickAchievements");
		Assert.Contains ("Game Jolt leaderboard:", output.ToString ());
		Assert.Contains ("Game Jolt trophies:", output.ToString ());
	}

	[Fact]
	public void Job18_LinksOpenTheirAddresses () {
		Start ();
		string[] others = { "ShareFacebook", "ShareTwitter", "ClickAchievements", "ClickLeaderboards", "ClickPlay", "ClickRetry", "ClickContinue", "ClickPause" };
		// The link buttons are every public method declared on ButtonsCtrl other than the eight
		// listed, so adding a public method there changes the count of 9.
		string[] links = typeof (ButtonsCtrl).GetMethods ().Where (m => m.DeclaringType == typeof (ButtonsCtrl) && !others.Contains (m.Name)).Select (m => m.Name).ToArray ();
		Assert.Equal (9, links.Length);
		foreach (string button in links) {
			// The output is cleared for each button so the pattern must match that button's output
			// alone.
			output.GetStringBuilder ().Clear ();
			Do ("send Canvas " + button);
			Assert.Matches ("^(OpenURL https?://\\S+|ExternalEval window.open\\('https?://\\S+','_top'\\))\\s*$", output.ToString ());
		}
	}

	[Fact]
	public void Job19_RecordAndPlaysSurviveARestart () {
		string prefs = Path.GetTempFileName ();
		Start (prefs);
		ToBusted ();
		float secs = GameVar.r_secs, mili = GameVar.r_mili;
		// Both Starts use the same prefs file, so the play count and record carry over while every
		// static is reset.
		Start (prefs);
		Assert.Equal ("1", Show ("plays"));
		Assert.Equal (secs, GameVar.r_secs);
		Assert.Equal (mili, GameVar.r_mili);
		Do ("send Canvas ClickPlay");
		Assert.Equal ("2", Show ("plays"));
	}

	[Fact]
	public void Job20_FpsCounter () {
		Start ();
		Do ("wait 0.6");
		// Over 0.6 s the counter reports 30 frames a second, the same rate that Until assumes when
		// it turns seconds into frames.
		Assert.Equal ("30.00 FPS", Show ("fps"));
	}
}
