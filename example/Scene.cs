/*
 * Builds the level's objects in code, wires their script fields to each other and keeps the ones
 * the host reads in public static fields. Start registers Build as the level's builder and loads
 * it, which runs Build and then wakes the new active objects; it then runs one frame so their
 * Start and first Update happen. Build makes each object before any field is set to it, and leaves
 * several objects inactive, among them the player and the playing camera.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level "minicity" in code, as the engine's scene would hold it, wired as the scripts
/// expect. The straight ahead of the player's start holds, in turn, the turbo pad, the cops'
/// activators, the ramp, the helicopter's activator and at last a building.
/// </summary>
public static class Scene {

	/// <summary>
	/// Set by Build and read by Program.Show and by Cop; they hold whatever the last build made.
	/// </summary>
	public static GameObject canvas, mainMenu, hudGame, pauseBt, pause, busted;
	public static Text timer, bustedTime, bustedRecord, fps;
	public static Graphic buttonA, buttonB;
	public static GameObject cameraMenu, cameraGame, bank, bankExploded, introExplosion;
	public static GameObject player, cop1, cop2, copter, traffic, ramp;

	public static void Start () {
		Engine.AddLevel ("minicity", Build);
		Engine.LoadLevel ("minicity");
		Engine.Frame ();
	}

	/// <summary>
	/// The parent is set before the position, so position is a world position whatever the parent;
	/// callers wanting an offset from the parent set localPosition afterwards, as Car does.
	/// </summary>
	static GameObject Make (string name, Vector3 position, GameObject parent = null) {
		var go = new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.position = position;
		return go;
	}

	static GameObject Box (string name, Vector3 position, Vector3 size, string tag, bool trigger) {
		GameObject go = Make (name, position);
		go.tag = tag;
		var box = go.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static AudioSource Sound (GameObject go, string clip) {
		var source = go.AddComponent<AudioSource> ();
		source.clip = Clip (clip);
		return source;
	}

	static Text Label (string name, GameObject parent) {
		return Make (name, Vector3.zero, parent).AddComponent<Text> ();
	}

	// An effect: an empty object that clears itself.
	static GameObject Effect (string name) {
		GameObject go = Engine.Prefab (name);
		go.AddComponent<Explotion> ();
		return go;
	}

	// A car body: the model with the driver in it and the two exhaust dummies.
	static GameObject Car (string name, string tag, Vector3 position, float heading) {
		GameObject car = Make (name, position);
		car.tag = tag;
		// The heading turns the car about the y axis in degrees: 0 faces +z, 90 faces +x and 270
		// faces -x.
		car.transform.eulerAngles = new Vector3 (0, heading, 0);
		car.AddComponent<CharacterController> ();
		GameObject model = Make ("Model", position, car);
		Make ("Driver", position + Vector3.up * 0.5f, model);
		// The dummies sit in the car's own frame, 0.4 to either side and 0.8 behind its centre, so
		// they turn with the heading.
		Make ("DummyLeft", Vector3.zero, car).transform.localPosition = new Vector3 (-0.4f, 0, -0.8f);
		Make ("DummyRight", Vector3.zero, car).transform.localPosition = new Vector3 (0.4f, 0, -0.8f);
		return car;
	}

	/// <summary>
	/// The path is taken below go, with / between child names, as in "Model/Driver".
	/// </summary>
	static GameObject Find (GameObject go, string path) {
		return go.transform.Find (path).gameObject;
	}

	static GameObject Cop (string name, Vector3 position, float heading, GameObject activator, GameObject turbo, GameObject crash, GameObject pow, GameObject blow) {
		GameObject car = Car (name, "Cop", position, heading);
		// A second collider, a trigger larger than the car, besides the CharacterController that
		// Car adds.
		var trigger = car.AddComponent<BoxCollider> ();
		trigger.size = new Vector3 (2.5f, 1.6f, 2.5f);
		trigger.isTrigger = true;
		Sound (car, "siren");
		var cop = car.AddComponent<CopController> ();
		// Reads the static player, so Build must make the player before calling Cop, or the cops
		// would get null.
		cop.Player = player;
		cop.turbo = turbo;
		cop.crash = crash;
		cop.pow = pow;
		cop.characterBlow = blow;
		cop.dummyLeft = Find (car, "DummyLeft");
		cop.dummyRight = Find (car, "DummyRight");
		cop.playerObject3D = Find (car, "Model");
		cop.characterDrive = Find (car, "Model/Driver");
		cop.activator = activator;
		cop.sfxTurbo = Clip ("cop turbo");
		// The activator box gets a script that points back to this cop, so each cop has its own
		// activator.
		activator.AddComponent<CopActivator> ().Cop = car;
		return car;
	}

	// A thrown driver: flies off the dummy below it and hits the ground.
	static GameObject Driver (string name) {
		GameObject go = Engine.Prefab (name);
		go.AddComponent<Rigidbody> ();
		Make ("Dummy", Vector3.down, go);
		return go;
	}

	static void Build () {
		GameObject gameVar = Make ("GameVar", Vector3.zero);
		gameVar.AddComponent<AudioSource> ();
		var vars = gameVar.AddComponent<GameVar> ();
		vars.inGameMusic = Clip ("in game");
		vars.menuMusic = Clip ("menu");
		Make ("MyUnityObject", Vector3.zero).AddComponent<APIKongregate> ();
		Make ("GameJolt", Vector3.zero).AddComponent<GameJoltAPIManager> ();

		// The floor's top is at y 0: a box 1 unit high centred at -0.5. Along +z from the player's
		// start at z 0 come triggers at z 26 (turbo), 31 and 35 (cop activators), 45 (ramp) and 60
		// (copter activator), then the solid building at z 90.
		GameObject floor = Box ("Floor", new Vector3 (0, -0.5f, 0), new Vector3 (200, 1, 200), "Floor", false);
		Box ("Building", new Vector3 (0, 5, 90), new Vector3 (30, 10, 4), "Untagged", false);
		Box ("Turbo", new Vector3 (0, 0.5f, 26), new Vector3 (6, 2, 2), "Turbo", true);
		ramp = Box ("Ramp", new Vector3 (0, 0.5f, 45), new Vector3 (6, 2, 2), "TurboJump", true);
		// The bank and its exploded form share one spot; the exploded one and the intro explosion
		// start hidden, and CameraFollow is handed all three.
		bank = Make ("Bank", new Vector3 (0, 5, -20));
		bankExploded = Make ("BankExploded", new Vector3 (0, 5, -20));
		bankExploded.SetActive (false);
		introExplosion = Make ("IntroExplosion", new Vector3 (0, 5, -20));
		introExplosion.SetActive (false);

		// Prefabs, which the scene does not run; one turbo, crash and pow template is handed to
		// the player and to both cops alike.
		GameObject turbo = Effect ("Turbo"), crash = Effect ("Crash"), pow = Effect ("Pow");
		GameObject hit = Effect ("Hit"), explosion = Effect ("Explosion");
		GameObject prota = Driver ("Prota");
		var thrown = prota.AddComponent<Prota> ();
		thrown.dummy = Find (prota, "Dummy");
		thrown.pow = pow;
		GameObject protaCop = Driver ("ProtaCop");
		var thrownCop = protaCop.AddComponent<ProtaCop> ();
		thrownCop.dummy = Find (protaCop, "Dummy");
		thrownCop.pow = pow;
		GameObject bullet = Engine.Prefab ("Bullet");
		var shot = bullet.AddComponent<BoxCollider> ();
		shot.size = new Vector3 (0.3f, 0.3f, 0.3f);
		shot.isTrigger = true;
		bullet.AddComponent<Bullet> ().explotion = explosion;

		canvas = Make ("Canvas", Vector3.zero);
		Sound (canvas, "click");
		mainMenu = Make ("MainMenu", Vector3.zero, canvas);
		hudGame = Make ("HUDGame", Vector3.zero, canvas);
		timer = Label ("Timer", hudGame);
		pauseBt = Make ("PauseBt", Vector3.zero, canvas);
		Graphic pauseGraphic = pauseBt.AddComponent<Graphic> ();
		pause = Make ("Pause", Vector3.zero, canvas);
		pause.SetActive (false);
		busted = Make ("Busted", Vector3.zero, canvas);
		busted.SetActive (false);
		var bustedCtrl = busted.AddComponent<BustedCtrl> ();
		bustedCtrl.HUDGame = hudGame;
		// Chained assignment: the same Text goes into the busted script and into the static field
		// that Show reads.
		bustedCtrl.TimeText = bustedTime = Label ("Time", busted);
		bustedCtrl.RecordText = bustedRecord = Label ("Record", busted);
		fps = Label ("FPS", canvas);
		fps.gameObject.AddComponent<HUDFPS> ().uitext = fps;
		buttonA = Make ("ButtonA", Vector3.zero, canvas).AddComponent<Graphic> ();
		buttonB = Make ("ButtonB", Vector3.zero, canvas).AddComponent<Graphic> ();

		GameObject virtualButtons = Make ("VirtualButtons", Vector3.zero);
		virtualButtons.AddComponent<VirtualButtons> ();
		// Starts inactive; ControlsCtrl and PauseCtrl both hold this one object.
		virtualButtons.SetActive (false);
		Make ("Controls", Vector3.zero).AddComponent<ControlsCtrl> ().VirtualButtons = virtualButtons;
		var pauseCtrl = Make ("PauseMenu", Vector3.zero).AddComponent<PauseCtrl> ();
		pauseCtrl.pauseScreen = pause;
		pauseCtrl.VirtualButtons = virtualButtons;

		// The player starts 3 units above the floor's top, facing +z, and is inactive, which Show
		// reports as not in play.
		player = Car ("Player", "Player", new Vector3 (0, 3, 0), 0);
		player.SetActive (false);
		var driver = player.AddComponent<PlayerController> ();
		driver.sfxCaida = Sound (player, "fall");
		driver.sfxMotor = Sound (player, "motor");
		driver.sfxDerrape = Sound (player, "skid");
		driver.sfxTurbo = Sound (player, "turbo");
		driver.sfxLevelFailed = Sound (player, "level failed");
		driver.sfxDamage = Sound (player, "damage");
		driver.sfxChat = Sound (player, "chat");
		driver.turbo = turbo;
		driver.crash = crash;
		driver.pow = pow;
		driver.bulletHit = hit;
		driver.characterBlow = prota;
		driver.dummyLeft = Find (player, "DummyLeft");
		driver.dummyRight = Find (player, "DummyRight");
		driver.playerObject3D = Find (player, "Model");
		driver.characterDrive = Find (player, "Model/Driver");
		driver.Busted = busted;
		driver.timerGUI = timer;

		// Cop1 stands 12 units right of the road at the ramp's z, facing -x toward it; Cop2
		// mirrors it on the left facing +x. The player crosses Cop1's activator at z 31 before
		// Cop2's at z 35.
		cop1 = Cop ("Cop1", new Vector3 (12, 0.5f, 45), 270, Box ("CopActivator1", new Vector3 (0, 1, 31), new Vector3 (10, 6, 1), "Untagged", true), turbo, crash, pow, protaCop);
		cop2 = Cop ("Cop2", new Vector3 (-12, 0.5f, 45), 90, Box ("CopActivator2", new Vector3 (0, 1, 35), new Vector3 (10, 6, 1), "Untagged", true), turbo, crash, pow, protaCop);

		copter = Make ("Copter", new Vector3 (-15, 0.5f, 65));
		copter.tag = "Copter";
		copter.AddComponent<CharacterController> ().size = new Vector3 (2, 1, 2);
		Sound (copter, "rotor");
		var heli = copter.AddComponent<CopterController> ();
		heli.Player = player;
		heli.playerObject3D = Make ("Model", copter.transform.position, copter);
		heli.Heli1 = Make ("Rotor1", copter.transform.position + Vector3.up, copter).transform;
		heli.Heli2 = Make ("Rotor2", copter.transform.position + Vector3.up * 0.5f, copter).transform;
		heli.wLeft = Make ("WeaponLeft", copter.transform.position + new Vector3 (-0.8f, -0.3f, 0.5f), copter);
		heli.wRight = Make ("WeaponRight", copter.transform.position + new Vector3 (0.8f, -0.3f, 0.5f), copter);
		heli.bulletPrefab = bullet;
		heli.sfxShoot = Clip ("shoot");
		Box ("CopterActivator", new Vector3 (0, 3, 60), new Vector3 (10, 10, 1), "Untagged", true).AddComponent<CopterActivator> ().Copter = copter;

		traffic = Car ("Traffic", "Untagged", new Vector3 (-60, 0.5f, -60), 0);
		var human = traffic.AddComponent<CarHuman> ();
		// Four flags at the corners of a 30-unit square; the traffic car starts on the spot of the
		// last one, (-60, -60), at y 0.5 while the flags sit at y 1.
		Vector3[] nodes = { new Vector3 (-60, 1, -30), new Vector3 (-30, 1, -30), new Vector3 (-30, 1, -60), new Vector3 (-60, 1, -60) };
		human.Nodes = new GameObject[nodes.Length];
		for (int i = 0; i < nodes.Length; i++) {
			human.Nodes [i] = Box ("CarFlag" + i, nodes [i], new Vector3 (4, 4, 4), "CarFlag", true);
		}

		var buttons = canvas.AddComponent<ButtonsCtrl> ();
		buttons.MainMenu = mainMenu;
		buttons.HUDGame = hudGame;
		buttons.Pause = pause;
		buttons.PauseBt = pauseBt;

		// The menu camera looks at the floor; the playing camera is the one tagged MainCamera and
		// starts inactive, so Show reports the menu camera while that is active.
		cameraMenu = Make ("CameraMenu", new Vector3 (0, 25, -50));
		buttons.CameraMenu = cameraMenu.AddComponent<Camera> ();
		cameraMenu.AddComponent<CameraMenu> ().target = floor.transform;
		cameraGame = Make ("CameraGame", new Vector3 (-5, 8, -5));
		cameraGame.tag = "MainCamera";
		buttons.CameraGame = cameraGame.AddComponent<Camera> ();
		var follow = cameraGame.AddComponent<CameraFollow> ();
		follow.target = player.transform;
		follow.Player = player;
		follow.Explotion = introExplosion;
		follow.Bank = bank;
		follow.Bank_exploted = bankExploded;
		follow.ButtonA = buttonA;
		follow.ButtonB = buttonB;
		follow.Pause = pauseGraphic;
		cameraGame.SetActive (false);
	}
}
