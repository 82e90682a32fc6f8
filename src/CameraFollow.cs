/*
 * Runs the opening sequence and then the gameplay camera. Start sets gameStatus to "Intro" and
 * makes the buttons invisible; Update advances the intro on a shared timer until it clears the
 * status, after which the camera chases the target at a height that grows with
 * PlayerController.spPercent.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFollow : MonoBehaviour {
		
	public Transform target;

	public Vector3 camPos;
	float maxSize = 4f;
	float initSize;

	public GameObject Player; 
	public GameObject Explotion;
	public GameObject Bank;
	public GameObject Bank_exploted;
	public float timer;

	public Graphic ButtonA;
	public Graphic ButtonB;
	public Graphic Pause;

	int introStatus = 0;

	bool removeBt;

	public float difX = -5;
	public float difZ = -5;

	void Start () {
		GameVar.gameStatus = "Intro";
		initSize = GetComponent<Camera>().transform.position.y;
		ButtonA.CrossFadeAlpha (0, 0, true);
		ButtonB.CrossFadeAlpha (0, 0, true);
		Pause.CrossFadeAlpha (0, 0, true);
	}

	Vector3 targ;
	Vector3 diff;

	void Update () {

		timer += Time.deltaTime;

		// Runs once, nine seconds in, disabling the buttons after their fade-out.
		if (!removeBt && timer > 9) {
			removeBt=true;
			ButtonA.gameObject.SetActive(false);
			ButtonB.gameObject.SetActive(false);
		}

		if(GameVar.gameStatus != "Intro"){

			camPos = GetComponent<Camera>().transform.position;
			// Height eases toward initSize plus up to maxSize; e.g. starting height 10 and
			// spPercent 0.5 give a goal of 12.
			camPos.y = Mathf.Lerp(camPos.y, initSize + maxSize*PlayerController.spPercent, Time.deltaTime);
			GetComponent<Camera>().transform.position = camPos;

			targ = new Vector3(target.position.x, transform.position.y, target.position.z);
			diff = new Vector3(difX, 0 , difZ);
			// Horizontal position eases toward the target plus the (difX, difZ) offset, keeping
			// the current height.
			transform.position = Vector3.Lerp(transform.position, targ + diff, Time.deltaTime*15);

		}
		else{

			// Stages fire at 1, 2 and 3 seconds; clearing the status at the last one ends the
			// intro and enables pausing.
			if(introStatus == 0){
				if(timer > 1){
					introStatus = 1;
					Bank.SetActive(false);
					Bank_exploted.SetActive(true);
					Explotion.SetActive(true);

					ButtonA.gameObject.SetActive(true);
					ButtonB.gameObject.SetActive(true);

					ButtonA.CrossFadeAlpha (1, 1, true);
					ButtonB.CrossFadeAlpha (1, 1, true);
				}
			}
			else if(introStatus == 1){
				if(timer > 2){
					introStatus = 2;
					Player.SetActive(true);
					GameVar.PlayMusicInGame();

				}
			}
			else if(introStatus == 2){
				if(timer > 3){
					GameVar.gameStatus = string.Empty;

					Pause.CrossFadeAlpha (1, 1, true);
					ButtonA.CrossFadeAlpha (0, 2, true);
					ButtonB.CrossFadeAlpha (0, 2, true);

				}
			}
		}
	}

	public void ChangeTarget (Transform newTarget) {
		target = newTarget;
	}

}
