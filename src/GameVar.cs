/*
 * Holds the game's shared state as static fields that the scene scripts read and write, plus one
 * persistent MonoBehaviour instance that owns the music AudioSource and runs coroutines. Awake
 * keeps only the first instance alive across scene loads. It also seeds fuel and the achievement
 * IDs, and loads the saved replay time and counter from PlayerPrefs; Save writes those values
 * back. Reset clears per-run values such as score, timer and pause before an attempt. The sound
 * helpers map the SndActive and MusicActive switches onto AudioSource volumes, and score and
 * trophy calls go to GJAPI, either signed in or as a guest depending on isGameCenter.
 */
using System.Collections;
using UnityEngine;

public class GameVar : MonoBehaviour {

	public static int currentLevel = 0;

	/// <summary>
	/// The per-level arrays have one slot each, so index 0 is the only level these methods touch.
	/// </summary>
	public static bool[] levels = new bool[1];
	public static int[] scoreLevel = new int[1];
	public static int[] scoreMax = new int[1];
	public static int[] levelCoinMax = new int[1];

	public static int levelCoin = 0;
	public static int score = 0;
	public static int scoreTotal = 0;
	public static int scoreTotalMax = 0;

	public static bool isPaused = false;
	public static bool canGO = false;

	public static float[] levelFuelMax = new float[1];
	public static float levelFuel = 0;

	public static bool isComingFromGame = false;

	public static bool SndActive = true;
	public static bool MusicActive = true;

	/// <summary>
	/// PlayerController treats an empty string as the running state and compares against LOSEGAME;
	/// Reset puts it back to "Intro".
	/// </summary>
	public static string gameStatus = "Intro";
	public static string WINGAME = "WinGame";
	public static string LOSEGAME = "LoseGame";
	/// <summary>
	/// Seconds left in the lose sequence; PlayerController counts it down on the scaled clock and
	/// shows the Busted object when it passes zero.
	/// </summary>
	public static float timeToGameOver = 1.3f;

	public AudioClip inGameMusic;
	public AudioClip menuMusic;

	public static bool introShow = false;
	public static bool isVirtualMove = true;
	public static bool firstTimeController = true;
	public static bool alreadyWin = false;
	public static bool isGameCenter = false;
	/// <summary>
	/// Trophy IDs are indexed like achievements below; PlayerController uses entries 0 to 4 for
	/// timer milestones, 5 for the turbo combo and 6 for the jump-pad combo.
	/// </summary>
	public static uint[] listAchievements = new uint[9];

	public Texture2D[] medals;
	public Texture2D banner;

	public static string LOSE_CRASH = "CRASH";
	public static string LOSE_COP = "COP";
	public static string LOSE_FALL = "FALL";
	public static string LOSE_FUEL = "FUEL";

	public static string loseReason = string.Empty;

	/// <summary>
	/// A screen-sized RGB texture created in Start and filled by CoroutineTakeShot.
	/// </summary>
	public static Texture2D imageShot;

	/// <summary>
	/// Run timer in minutes, seconds and hundredths, advanced by PlayerController and cleared by
	/// Reset.
	/// </summary>
	public static float minutes = 0;
	public static float secs = 0;
	public static float mili = 0;

	public static bool NO_ADS = false;
	public static bool firstTimeMenu = true;
	public static bool firstTimeCleanExec = true;
	public static bool isRetry = false;

	/// <summary>
	/// Loaded from and saved to PlayerPrefs under keys with the same names.
	/// </summary>
	public static float r_minutes = 0;
	public static float r_secs = 0;
	public static float r_mili = 0;
	public static int replayCont = 0;

	/// <summary>
	/// Awake clears every entry, and PlayerController skips an unlock whenever the matching entry
	/// is true.
	/// </summary>
	public static bool[] achievements = new bool[9];

	/// <summary>
	/// Restores per-run state for a fresh attempt; fuel refills from levelFuelMax[0], which Awake
	/// sets to 200.
	/// </summary>
	public static void Reset() {
		canGO = false;
		isPaused = false;
		levelFuel = levelFuelMax [0];
		levelCoin = 0;
		score = 0;
		gameStatus = "Intro";
		timeToGameOver = 1.3f;
		// Undoes the slow-motion and near-freeze time scales that PlayerController applies while
		// losing or paused.
		Time.timeScale = 1;
		minutes = 0;
		secs = 0;
		mili = 0;
	}

	void Start() {
		imageShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
	}

	// Rate
	public static void RateAPP() {
	}

	public static IEnumerator CoroutineTakeShot() {

		// Pixels can only be read once the frame has finished rendering, so this waits for the end
		// of the frame before copying the screen.
		yield return new WaitForEndOfFrame();
		
		// Copies the whole screen into imageShot at its origin without mipmaps; Apply then uploads
		// the pixels to the GPU.
		imageShot.ReadPixels( new Rect(0,0,Screen.width,Screen.height), 0, 0, false);
		imageShot.Apply();
	}

	/// <summary>
	/// Static callers have no MonoBehaviour of their own, so the coroutine runs on the persistent
	/// instance set in Awake.
	/// </summary>
	public static void TakeShot() {
		instance.StartCoroutine(CoroutineTakeShot());
	}

	public static void PostTwitter() {
		// Runs JavaScript in the hosting web page to open a share dialog for the current page URL,
		// escaped so it survives inside the query string; PostFacebook does the same for Facebook.
		Application.ExternalEval("window.open('https://twitter.com/intent/tweet?url=" + System.Uri.EscapeDataString(Application.absoluteURL) + "','_top')");
	}

	public static void PostFacebook() {
		Application.ExternalEval("window.open('https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(Application.absoluteURL) + "','_top')");
	}

	public static void ConnectGC() {
		if ( !GameVar.isGameCenter ) {
		}
	}

	public static void ProcessAuthentication(bool success) {
		if (success) {
		} else {
			Debug.Log( "Failed to authenticate gamecenter" );
		}
	}

	public static void ShowLeaderboards() {
		if ( GameVar.isGameCenter ) {
			GJAPIHelper.Scores.ShowLeaderboards();
		} else {
		}
	}

	public static void ShowAchievements() {
		if ( GameVar.isGameCenter ) {
			GJAPIHelper.Trophies.ShowTrophies();
		} else {
		}
	}

	/// <summary>
	/// Submits the score with its text form as the display string; signed-in players post under
	/// their account, others as "Guest".
	/// </summary>
	public static void UpdateScore(long newScore) {
		if ( GameVar.isGameCenter ) {
			GJAPI.Scores.Add( newScore.ToString(), (uint)newScore, 0, string.Empty);
		} else {
			GJAPI.Scores.AddForGuest( newScore.ToString(), (uint)newScore, "Guest", 0, string.Empty );
		}
	}

	/// <summary>
	/// Unlocks only when isGameCenter is set; otherwise the call does nothing.
	/// </summary>
	public static void UnlockAchievement(uint idAchievement) {
		if ( GameVar.isGameCenter ) {
			GJAPI.Trophies.Add( idAchievement );
		} else {
			// not supported 
		}
	}

	/// <summary>
	/// When sound is on, player sounds play at 0.8 and all others at 0.5; with sound off, any
	/// source is set to 0.
	/// </summary>
	public static void CheckSFXVol( AudioSource audio, bool isPlayer = false ) {
		if ( GameVar.SndActive ) {
			if ( !isPlayer ) {
				audio.volume = 0.5f;
			} else {
				audio.volume = 0.8f;
			}
		} else {
			audio.volume = 0;
		}
	}

	/// <summary>
	/// Set by PlayMusicInGame and PlayMusicMenu; CheckMusicVol and PlayerController's lose sequence
	/// use it, so one of the Play methods must run first.
	/// </summary>
	public static AudioSource musicLoop;

	public static void CheckMusicVol () {
		if ( GameVar.MusicActive ) {
			musicLoop.volume = 0.7f;
		} else {
			musicLoop.volume = 0;
		}
	}

	public static void PlayMusicInGame() {
		musicLoop = instance.GetComponent<AudioSource>();
		if ( GameVar.MusicActive ) {
			musicLoop.volume = 0.7f;
		} else {
			musicLoop.volume = 0;
		}
		// Pitch goes back to 1 because PlayerController lowers it toward 0 during the lose
		// sequence.
		musicLoop.pitch = 1;
		musicLoop.clip = instance.inGameMusic;
		musicLoop.loop = true;
		musicLoop.Play();
	}

	public static void PlayMusicMenu() {
		musicLoop = instance.GetComponent<AudioSource>();
		if ( GameVar.MusicActive ) {
			musicLoop.volume = 0.7f;
		} else {
			musicLoop.volume = 0;
		}
		musicLoop.pitch = 1;
		musicLoop.clip = instance.menuMusic;
		musicLoop.loop = true;
		musicLoop.Play();
	}

	/// <summary>
	/// The orientation lock at the end runs for every copy, even one about to be destroyed.
	/// </summary>
	void Awake() {
		GameVar.levelFuel = levelFuelMax[0];

		// A GameVar already alive from an earlier scene wins; this duplicate is destroyed, so the
		// static instance and its music carry on across scene loads.
		if (instance) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
			// Maximum fuel is 200, which Reset then copies into levelFuel.
			levelCoinMax[0] = 0;
			levelFuelMax[0] = 200f;

			// achievements id
			listAchievements[0] = 16923;
			listAchievements[1] = 16924;
			listAchievements[2] = 16925;
			listAchievements[3] = 16926;
			listAchievements[4] = 16927;
			listAchievements[5] = 16929;
			listAchievements[6] = 16930;
			listAchievements[7] = 16928;
			listAchievements[8] = 16931;

			for ( int i = 0; i < achievements.Length; i++ ) {
				achievements[i] = false;
			}

			// PlayerPrefs returns 0 for keys never saved, so a first launch starts with a zero
			// replay time and count.
			r_minutes = PlayerPrefs.GetFloat("r_minutes");
			r_secs = PlayerPrefs.GetFloat("r_secs");
			r_mili = PlayerPrefs.GetFloat("r_mili");
			replayCont = PlayerPrefs.GetInt("replayCont");
		}

		// Lock Orientation
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// Writes the replay time and counter under the keys Awake reads, then flushes PlayerPrefs to
	/// storage.
	/// </summary>
	public static void Save() {
		PlayerPrefs.SetFloat("r_minutes", r_minutes);
		PlayerPrefs.SetFloat("r_secs", r_secs);
		PlayerPrefs.SetFloat("r_mili", r_mili);
		PlayerPrefs.SetInt("replayCont", replayCont);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Set by the first Awake; TakeShot and both PlayMusic methods dereference it.
	/// </summary>
	static GameVar instance;
}
