/*
 * Each test pins down one rule or branch of the game, grouped by the name's prefix, and each
 * starts from a fresh Play.Start unless it needs no scene. Some tests set game statics or move
 * objects by hand before waiting, so that a single branch is reached quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules and branches that the jobs rest on, grouped by part.
/// </summary>
public class RuleTests {

	[Fact]
	public void Timer_CarriesHundredthsIntoSecondsAndSecondsIntoMinutes () {
		Start ();
		Live ();
		GameVar.secs = 59;
		GameVar.mili = 99;
		Do ("wait 0.04");
		// Starting from 59 seconds and 99 hundredths, any positive step carries into seconds and
		// seconds into minutes. The display then shows 000, so the overshoot past 100 is not kept.
		Assert.Equal ("01:00:000", Show ("timer"));
	}

	[Fact]
	public void Busted_RecordIsReplacedOnlyByALongerTime () {
		Start ();
		GameVar.r_minutes = 5;
		ToBusted ();
		Assert.EndsWith ("record 05:00:000", Show ("busted"));
		// With a 5-minute record already set, the shorter run keeps the record and sends no score,
		// so a score is sent only for a new record.
		Assert.Empty (GJAPI.Scores.sent);
	}

	[Fact]
	public void Busted_SignedInScoreIsSentAsTheUser () {
		Start ();
		SignIn ();
		ToBusted ();
		Assert.Equal ("ann", GJAPI.Scores.sent.Single ().name);
	}

	[Fact]
	public void Busted_HundredthPlayGivesItsTrophy () {
		Start ();
		SignIn ();
		GameVar.replayCont = 98;
		// Clicking Play raises the count from 98 to 99, so the first run gives no trophy. Retry
		// makes it 100, and the id arrives once that run is busted.
		ToBusted ();
		Assert.DoesNotContain (16931u, GJAPI.Trophies.achieved);
		Do ("send Canvas ClickRetry", "wait 0.1");
		Assert.True (Until (() => Scene.busted.activeSelf, 20));
		Do ("wait 0.1");
		Assert.Contains (16931u, GJAPI.Trophies.achieved);
	}

	[Fact]
	public void Trophies_TurboPadsAndQuickRampsInARowGiveTheCombos () {
		Start ();
		SignIn ();
		Live ();
		Do ("wait 2");
		// The car is teleported so that it repeats the same stretch. Neither one long run nor two
		// quick returns to z = 20 gives the id, but a third return, from z = 10, does.
		Scene.player.transform.position = new Vector3 (0, 0.5f, -20);
		Assert.True (Until (() => Scene.player.transform.position.z > 26, 4));
		Assert.DoesNotContain (16929u, GJAPI.Trophies.achieved);
		Scene.player.transform.position = new Vector3 (0, 0.5f, 20);
		Do ("wait 0.5");
		Scene.player.transform.position = new Vector3 (0, 0.5f, 20);
		Do ("wait 0.5");
		Assert.DoesNotContain (16929u, GJAPI.Trophies.achieved);
		Scene.player.transform.position = new Vector3 (0, 0.5f, 10);
		Do ("wait 1");
		Assert.Contains (16929u, GJAPI.Trophies.achieved);
		Start ();
		SignIn ();
		// At 2.2 s after the click the car is active but the intro is not over. For each jump the
		// ramp is moved under the grounded car, and the id must arrive only after the second jump.
		Do ("send Canvas ClickPlay", "wait 2.2");
		var controller = Get<CharacterController> (Scene.player);
		for (int jumps = 0; jumps < 2; jumps++) {
			Assert.True (Until (() => controller.isGrounded, 5));
			Assert.DoesNotContain (16930u, GJAPI.Trophies.achieved);
			Scene.ramp.transform.position = Scene.player.transform.position;
			Do ("wait 0.1");
			Assert.False (controller.isGrounded);
		}
		Assert.Contains (16930u, GJAPI.Trophies.achieved);
	}

	[Fact]
	public void Trophies_GuestGetsNone () {
		Start ();
		Live ();
		Do ("axis Horizontal 1", "wait 6");
		Assert.Matches ("^00:0[5-9]", Show ("timer"));
		// A guest passes the 5-second mark that gives a signed-in player an id (see Job05), yet
		// still gets none.
		Assert.Empty (GJAPI.Trophies.achieved);
	}

	[Fact]
	public void SignIn_ShortMalformedOrRefusedAnswersLeaveAGuest () {
		Start ();
		// Sign-in is tried with a short token, an answer with no colon and an empty name. None of
		// them signs in, and the failure message is printed.
		Do ("send GameJolt MyMethodToCall ann:tk", "send GameJolt MyMethodToCall anntoken1", "send GameJolt MyMethodToCall :token123");
		Assert.Equal ("False", Show ("signed in"));
		Assert.DoesNotContain ("welcome", output.ToString ());
		Assert.Contains ("Um... Something went wrong.", output.ToString ());
	}

	[Fact]
	public void SignIn_KongregatePayloadSetsTheUser () {
		Start ();
		Do ("send MyUnityObject OnKongregateAPILoaded 7|ann|tok");
		// The payload is split on "|" into user id, name and token.
		Assert.Equal (7, Field<int> (APIKongregate.instance, "userId"));
		Assert.Equal ("ann", Field<string> (APIKongregate.instance, "username"));
		Assert.Equal ("tok", Field<string> (APIKongregate.instance, "gameAuthToken"));
	}

	[Fact]
	public void Pause_ClickOutsideLivePlayIsIgnored () {
		Start ();
		Do ("send Canvas ClickPause");
		// A pause click before Play, and another 1 s into the intro, must both be ignored.
		Do ("send Canvas ClickPlay", "wait 1", "send Canvas ClickPause", "wait 0.1");
		Assert.Equal ("False (time scale 1)", Show ("paused"));
		Assert.Equal ("HUDGame", Show ("screens"));
	}

	[Fact]
	public void Bullet_PassesTheHelicopterButExplodesOnAnythingElse () {
		Start ();
		Live ();
		GameObject prefab = Get<CopterController> (Scene.copter).bulletPrefab;
		var passing = (GameObject)Object.Instantiate (prefab, Scene.copter.transform.position, Quaternion.identity);
		var hitting = (GameObject)Object.Instantiate (prefab, new Vector3 (10, 5, 88), Quaternion.identity);
		Do ("wait 0.04");
		// A bullet spawned inside the helicopter survives, while one spawned at (10, 5, 88) hits
		// something and leaves exactly one explosion. A bullet placed on the player ends the run
		// and plays the damage sound.
		Assert.True (passing);
		Assert.False (hitting);
		Assert.Equal (1, Count ("Explosion(Clone)"));
		Assert.Equal ("live", Show ("status"));
		Object.Instantiate (prefab, Scene.player.transform.position, Quaternion.identity);
		Do ("wait 0.04");
		Assert.Equal ("LoseGame", Show ("status"));
		Assert.True (Get<PlayerController> (Scene.player).sfxDamage.isPlaying);
	}

	[Fact]
	public void Cop_BouncesOnTheFirstCrashIsWreckedOnTheSecondAndRespawnsWaiting () {
		Start ();
		SignIn ();
		Live ();
		Do ("axis Horizontal 1");
		var cop = Get<CopController> (Scene.cop1);
		// The second police car is moved aside so that only the first one crashes.
		Scene.cop2.transform.position = new Vector3 (12, 0.5f, 30);
		cop.ReadyForAction ();
		Assert.True (Until (() => cop.lives == 0, 5));
		// The first crash drops lives to 0 and throws the car back at a speed of -5 to -6, giving
		// the id. The second crash takes lives below 0, hides the driving car and spawns one
		// ProtaCop clone.
		Assert.InRange (Field<float> (cop, "speed"), -6, -5);
		Assert.Equal (new uint[] { 16928 }, GJAPI.Trophies.achieved);
		Assert.True (Until (() => cop.lives < 0, 5));
		Assert.False (cop.characterDrive.activeSelf);
		Assert.Equal (1, Count ("ProtaCop(Clone)"));
		Do ("wait 6.1");
		// About 6 s after the wreck the car respawns at (12, 0.5, 45) facing 270 degrees, ready to
		// act, and it stays there for the next second. The id must not be given again.
		Assert.Equal ("(12.0, 0.5, 45.0)", Scene.cop1.transform.position.ToString ());
		Assert.Equal (270, Scene.cop1.transform.eulerAngles.y, 1);
		Assert.True (cop.characterDrive.activeSelf && cop.activator.activeSelf);
		Do ("wait 1");
		Assert.Equal ("(12.0, 0.5, 45.0)", Scene.cop1.transform.position.ToString ());
		Assert.Single (GJAPI.Trophies.achieved, 16928u);
	}

	[Fact]
	public void Cop_BoostsWhenFarOrWhenAggressiveAndClose () {
		Start ();
		Live ();
		Do ("axis Horizontal 1", "wait 1");
		var cop = Get<CopController> (Scene.cop1);
		int boosts = cop.cantTurbo;
		cop.ReadyForAction ();
		Do ("wait 0.04");
		// The far car uses one turbo at once and switches its clip to the turbo sound.
		Assert.Equal (boosts - 1, cop.cantTurbo);
		Assert.Equal ("cop turbo", Get<AudioSource> (Scene.cop1).clip.name);
		var close = Get<CopController> (Scene.cop2);
		close.maxTurboDist = 1000;
		boosts = close.cantTurbo;
		Scene.cop2.transform.position = Scene.player.transform.position + new Vector3 (0, 0, 2.5f);
		close.ReadyForAction ();
		Do ("wait 0.04");
		// Placed 2.5 units ahead with a turbo range of 1000, the close car saves its turbo until
		// it is set aggressive, then spends one.
		Assert.Equal (boosts, close.cantTurbo);
		close.isAgressive = true;
		Do ("wait 0.04");
		Assert.Equal (boosts - 1, close.cantTurbo);
	}

	[Fact]
	public void Helicopter_HeadsHomeWhenItsFuelIsOut () {
		Start ();
		Live ();
		Do ("axis Horizontal 1");
		var heli = Get<CopterController> (Scene.copter);
		// With fuel for only 0.5 s, the helicopter heads back toward its home at (-15, 4.7, 65),
		// stops firing, and the run goes on.
		heli.FuelDuration = 0.5f;
		heli.ReadyForAction ();
		Do ("wait 3");
		Vector3 home = new Vector3 (-15, 4.7f, 65);
		float distance = (Scene.copter.transform.position - home).magnitude;
		Do ("wait 2");
		Assert.True ((Scene.copter.transform.position - home).magnitude < distance);
		Do ("wait 1");
		Assert.Equal (0, Count ("Bullet(Clone)"));
		Assert.Equal ("live", Show ("status"));
	}

	[Fact]
	public void Helicopter_TurnsThroughNorthTheShortWay () {
		Start ();
		Live ();
		// The player is moved far off and a marker becomes the target. Moving the marker from the
		// west (about 270 to 300 degrees) to nearly due north must bring the angle into 0 to 10
		// and the facing near 0 or 360, so the turn passes through north rather than back round.
		Scene.player.transform.position = new Vector3 (80, 0.5f, -80);
		var heli = Get<CopterController> (Scene.copter);
		var mark = new GameObject ("Mark");
		mark.transform.position = Scene.copter.transform.position + new Vector3 (-100, 0, 20);
		heli.Player = mark;
		heli.ReadyForAction ();
		Assert.True (Until (() => Field<float> (heli, "ang") >= 270 && Field<float> (heli, "ang") <= 300, 5));
		mark.transform.position = Scene.copter.transform.position + new Vector3 (1, 0, 200);
		Assert.True (Until (() => Field<float> (heli, "ang") >= 0 && Field<float> (heli, "ang") < 10, 3));
		Do ("wait 0.3");
		float facing = Scene.copter.transform.eulerAngles.y;
		Assert.True (facing < 10 || facing > 350, "facing " + facing);
	}

	[Fact]
	public void Traffic_AdvancesOnlyOnItsOwnNextFlagAndWrapsAfterTheLast () {
		Start ();
		var car = Get<CarHuman> (Scene.traffic);
		// A trigger from node 2 while the car heads for node 0 changes nothing. With the index
		// forced to 3, node 3's trigger wraps the index to 0.
		Scene.traffic.SendMessage ("OnTriggerEnter", car.Nodes [2].GetComponent<Collider> ());
		Assert.Equal (0, Field<int> (car, "currentNode"));
		typeof (CarHuman).GetField ("currentNode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue (car, 3);
		Scene.traffic.SendMessage ("OnTriggerEnter", car.Nodes [3].GetComponent<Collider> ());
		Assert.Equal (0, Field<int> (car, "currentNode"));
	}

	[Fact]
	public void Losing_ByFallingOffTheCityOrIntoACop () {
		Start ();
		Live ();
		// Steering left for 0.9 s and then going straight drops the car off the city's edge, which
		// records the fall reason and still reads the screenshot.
		Do ("axis Horizontal -1", "wait 0.9", "axis Horizontal 0");
		Assert.True (Until (() => Scene.busted.activeSelf, 20));
		Assert.Equal (GameVar.LOSE_FALL, GameVar.loseReason);
		Assert.True (GameVar.imageShot.screenRead);
		Start ();
		Live ();
		// A police car placed straight ahead at z = 16 ends the run with the cop reason and throws
		// out exactly one driver.
		Scene.cop2.transform.position = new Vector3 (0, 0.5f, 16);
		Assert.True (Until (() => GameVar.gameStatus == GameVar.LOSEGAME, 3));
		Assert.Equal (GameVar.LOSE_COP, GameVar.loseReason);
		Assert.Equal (1, Count ("Prota(Clone)"));
	}

	[Fact]
	public void Sound_PlayerAndOtherVolumesAndSoundOff () {
		var source = new GameObject ("Source").AddComponent<AudioSource> ();
		GameVar.SndActive = true;
		GameVar.CheckSFXVol (source, true);
		// Sound on gives the player's sources 0.8 and every other source 0.5. Sound off gives 0
		// even for the player.
		Assert.Equal (0.8f, source.volume);
		GameVar.CheckSFXVol (source, false);
		Assert.Equal (0.5f, source.volume);
		GameVar.SndActive = false;
		GameVar.CheckSFXVol (source, true);
		Assert.Equal (0, source.volume);
		// This test runs without Start, so it turns sound back on itself.
		GameVar.SndActive = true;
	}
}
