/*
 * Handles the pause-screen buttons by changing GameVar's shared flags and loading scenes. Pausing
 * only sets isPaused and shows the panel, and PlayerController reads that flag to freeze play.
 */
using UnityEngine;

public class PauseCtrl : MonoBehaviour {

	public GameObject pauseScreen;
	public GameObject VirtualPad;
	public GameObject VirtualButtons;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ClickFacebook() {
		GameVar.PostFacebook();
	}

	public void ClickTwitter() {
		GameVar.PostTwitter();
	}

	/// <summary>
	/// Reset runs before the reload so the new run starts clean.
	/// </summary>
	public void ClickRetry() {
		GameVar.Reset();
		GameVar.isPaused = false;
		GameVar.isRetry = true;
		Application.LoadLevel("minicity");
	}

	public void ClickContinue() {
		GameVar.isPaused = false;
		pauseScreen.SetActive(false);
	}

	public void ClickPause() {
		GameVar.isPaused = true;

		pauseScreen.SetActive(true);
	}

	/// <summary>
	/// Also advances currentLevel by one before the menu loads.
	/// </summary>
	public void ClickQuit() {
		GameVar.Reset();
		GameVar.isPaused = false;
		GameVar.isComingFromGame = true;
		GameVar.currentLevel++;
		Application.LoadLevel("MenuMain");
	}
}
