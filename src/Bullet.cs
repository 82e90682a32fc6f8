/*
 * Moves a projectile forward and downward each frame; on touching anything not tagged Copter it
 * spawns the explosion, damages a Player, and removes itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	private float speed = 20;
	private float gravity = 5;

	public GameObject explotion;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Local-space motion: with the defaults, 20 units/s forward and 5 units/s down.
		transform.Translate ((Vector3.down*gravity + Vector3.forward*speed) * Time.deltaTime);
		
	}

	void OnTriggerEnter(Collider col){

		if(col.gameObject.tag != "Copter"){
			Instantiate (explotion, transform.position, Quaternion.identity);

			if (col.gameObject.tag == "Player") {

				PlayerController pC = col.gameObject.GetComponent<PlayerController>();
				pC.ApplyDamage();
			}

			Destroy(this.gameObject);
		}

	}

}
