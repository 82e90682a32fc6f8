using UnityEngine;

public class ControlsCtrl : MonoBehaviour {

	public GameObject VirtualButtons;

	// Use this for initialization
	void Start () {

		// The on-screen buttons are enabled unconditionally at start.
		VirtualButtons.SetActive (true);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
