/*
 * The launched-body effect: on spawn its Rigidbody is pushed away from the dummy's position, and
 * the main camera's CameraFollow is retargeted to it.
 */
using UnityEngine;

public class Prota : MonoBehaviour {

	public GameObject dummy;
	public float radius = 5f;
	public float power = 10f;
	public GameObject pow;
	public Sprite dead;

	// Use this for initialization
	void Start () {
		Vector3 pos=dummy.transform.position;
		GetComponent<Rigidbody>().AddExplosionForce(power, pos, radius, 10);
		
		GameObject cam = Camera.main.gameObject;
		CameraFollow ctrl = cam.GetComponent<CameraFollow>();
		ctrl.ChangeTarget(transform);
	}

	/// <summary>
	/// Every collision spawns pow at ground level and puts GameVar.timeToGameOver at 2.5 seconds,
	/// which PlayerController counts down before showing Busted.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		Instantiate(pow, new Vector3(transform.position.x,0.1f,transform.position.z), Quaternion.identity);
		GameVar.timeToGameOver = 2.5f;
	}
}
