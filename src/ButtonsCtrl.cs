/*
 * UI button handlers for the menu, HUD and pause panels, all driven through static GameVar state.
 * Start uses GameVar.firstTimeMenu to show the main menu and menu camera only on the first load;
 * later loads, such as after Retry reloads the scene, go straight to the HUD and game camera.
 * Update hides the pause button whenever GameVar.gameStatus is non-empty, as during the intro.
 * Most handlers pass the click sound to GameVar.CheckSFXVol, play it, then act.
 */
using UnityEngine;

public class ButtonsCtrl : MonoBehaviour {

	/// <summary>
	/// Taken from this object's AudioSource in Start; the click handlers play it, so the object
	/// needs one.
	/// </summary>
	private AudioSource clickSND;

	public GameObject MainMenu;
	public GameObject HUDGame;
	public GameObject Pause;

	public Camera CameraMenu;
	public Camera CameraGame;
	public GameObject PauseBt;

	void Start () {

		clickSND = GetComponent<AudioSource> ();

		if (GameVar.firstTimeMenu) {

			GameVar.PlayMusicMenu();

			// Cleared here so that any later Start in this session skips the menu.
			GameVar.firstTimeMenu = false;
			MainMenu.SetActive(true);
			HUDGame.SetActive(false);

			CameraMenu.gameObject.SetActive(true);
			CameraGame.gameObject.SetActive(false);

		}
		else{

			MainMenu.SetActive(false);
			HUDGame.SetActive (true);

			CameraMenu.gameObject.SetActive(false);
			CameraGame.gameObject.SetActive(true);
		}

	}

	void Update () {

		// A non-empty status means the run is not in normal play, e.g. "Intro" set by
		// CameraFollow, so pausing is not offered.
		if (GameVar.gameStatus != string.Empty) {
			PauseBt.SetActive(false);
		}
		else
			PauseBt.SetActive(true);
	}

	public void ClickEscapeFast () {

		Application.OpenURL("http://ralvarel.com/escapefast");

	}

	public void ShareFacebook () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		GameVar.PostFacebook ();

	}
		
	public void ShareTwitter () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		GameVar.PostTwitter ();
	}
	
	public void FollowFacebook () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();

		Application.ExternalEval ("window.open('https://facebook.com/RalvaRel','_top')");
	}
	
	public void FollowTwitter () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();

		Application.ExternalEval ("window.open('http://twitter.com/RalvaRel','_top')");
	}
	
	public void GetMiniChase () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		Application.OpenURL("http://ralvarel.com/minichase");
	}

	public void Amazon () {
		
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		Application.ExternalEval ("window.open('http://amzn.to/1vA1OTv','_top')");

	}
	
	public void PlayStore () {
		
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		Application.ExternalEval ("window.open('https://play.google.com/store/apps/details?id=com.prilara.minichase','_top')");

	}
	
	public void AppStore () {

		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		Application.ExternalEval ("window.open('https://itunes.apple.com/us/app/minichase/id957773189?mt=8','_top')");


	}
	
	public void WindowsPhone () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		Application.ExternalEval ("window.open('http://www.windowsphone.com/s?appid=5a1a258e-ba55-4914-ae5f-485ae83448c9','_top')");
	}
	
	public void MoreGames () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		Application.OpenURL ("http://ralvarel.com/minichase");
	}

	public void ClickAchievements () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		GameVar.ShowAchievements();
	}
	
	public void ClickLeaderboards () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		GameVar.ShowLeaderboards();
	}

	public void ClickPlay () {

		// Menu music stops before the run starts; each new run resets GameVar, clears the pause
		// and retry flags, and increments the replay count that BustedCtrl checks for its
		// achievement.
		GameVar.musicLoop.Stop ();
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		GameVar.Reset ();
		GameVar.isPaused = false;
		GameVar.isRetry = false;

		MainMenu.SetActive (false);

		HUDGame.SetActive (true);

		CameraMenu.gameObject.SetActive(false);
		CameraGame.gameObject.SetActive(true);

		GameVar.replayCont ++;
		GameVar.Save ();

	}

	public void ClickRetry () {
		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		GameVar.Reset ();
		GameVar.isPaused = false;
		GameVar.isRetry = true;

		GameVar.replayCont ++;
		GameVar.Save ();

		// Reloading the scene reruns Start with firstTimeMenu already false, so play resumes in
		// the HUD.
		Application.LoadLevel ("minicity");
	}

	public void ClickContinue () {

		GameVar.CheckSFXVol (clickSND, false);
		clickSND.Play ();
		GameVar.isPaused = false;

		HUDGame.SetActive (true);
		Pause.SetActive (false);
		
		GameVar.Save ();

	}
	
	public void ClickPause () {

		// Ignored unless the status is empty, matching the hidden pause button during the intro.
		if (GameVar.gameStatus == string.Empty) {
						GameVar.CheckSFXVol (clickSND, false);
						clickSND.Play ();

						GameVar.isPaused = true;


						HUDGame.SetActive (false);
						Pause.SetActive (true);
				}

	}


}
