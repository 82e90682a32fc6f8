/*
 * Game-over screen: on start it hides the HUD, checks the replay-count achievement, takes the run
 * time as the new record when it is larger, and saves; each frame it rebuilds the zero-padded run
 * and record texts from GameVar.
 */
using UnityEngine;
using UnityEngine.UI;

public class BustedCtrl : MonoBehaviour {

	public GameObject HUDGame;
	public Text TimeText;
	public Text RecordText;

	private float currentTimeMil;
	private float currentRecordMil;

	public string Message;

	private string s_secs = string.Empty;
	private string s_min = string.Empty;
	private string s_mil = string.Empty;

	private string r_s_secs = string.Empty;
	private string r_s_min = string.Empty;
	private string r_s_mil = string.Empty;

	// Use this for initialization
	void Start () {

		if (GameVar.replayCont >= 100 && !GameVar.achievements[8]) {
			GameVar.UnlockAchievement(GameVar.listAchievements[8]);
		}

		HUDGame.SetActive (false);

		// Prefixes pad minutes and seconds to two digits and the last field to three, e.g. 7
		// becomes "07" and 5 becomes "005".
		if (GameVar.secs < 10)
			s_secs = "0";

		if (GameVar.minutes < 10)
			s_min = "0";

		if(GameVar.mili < 100){
			s_mil = "0";

			if(GameVar.mili < 10)
				s_mil = "00";
		}

		if (GameVar.r_secs < 10)
			r_s_secs = "0";
		
		if (GameVar.r_minutes < 10)
			r_s_min = "0";
		
		if(GameVar.r_mili < 100){
			r_s_mil = "0";
			
			if(GameVar.r_mili < 10)
				r_s_mil = "00";
		}
		
		//Update Best Time
		currentTimeMil = GameVar.mili + GameVar.secs*100 + GameVar.minutes*60*100;
		// Both times are folded into one number with weights 6000, 100 and 1; e.g. 1 min, 5 s, 30
		// gives 30 + 500 + 6000 = 6530.
		currentRecordMil = GameVar.r_mili + GameVar.r_secs*100 + GameVar.r_minutes*60*100;
		
		// A longer run beats the record, so the record fields are overwritten and the score is
		// reported before saving.
		if (currentTimeMil > currentRecordMil) {
			GameVar.r_mili = GameVar.mili;
			GameVar.r_secs = GameVar.secs;
			GameVar.r_minutes = GameVar.minutes;
			
			GameVar.UpdateScore ((long)currentTimeMil);
		}

		GameVar.Save ();
		
	}
	
	// Update is called once per frame
	void Update () {

		// Record prefixes are cleared and recomputed every frame, while the run-time prefixes keep
		// the values set in Start.
		r_s_secs = string.Empty;
		r_s_min = string.Empty;
		r_s_mil = string.Empty;
	
		if (GameVar.r_secs < 10)
			r_s_secs = "0";

		if (GameVar.r_minutes < 10)
			r_s_min = "0";

		if(GameVar.r_mili < 100){
			r_s_mil = "0";
			
			if(GameVar.r_mili < 10)
				r_s_mil = "00";
		}

		TimeText.text = s_min + GameVar.minutes.ToString() + ":" + s_secs + GameVar.secs.ToString () + ":" + s_mil + (int)GameVar.mili;
		RecordText.text = r_s_min + GameVar.r_minutes.ToString() + ":" + r_s_secs + GameVar.r_secs.ToString () + ":" + r_s_mil + (int)GameVar.r_mili;
	
	}

}
