using UnityEngine;

public class CameraMenu : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
			// Looking at the target and then strafing left at 1 unit/s makes the camera circle the
			// target.
			transform.LookAt (target);
			transform.Translate (Vector3.left * Time.deltaTime);
	}

}
