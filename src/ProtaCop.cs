/*
 * A blasted cop body: on spawn it is pushed by an explosion force from the dummy's position, it
 * spawns pow on each collision and it removes itself after 10 seconds.
 */
using UnityEngine;

public class ProtaCop : MonoBehaviour {

	public GameObject dummy;
	public float radius = 5f;
	public float power = 10f;
	public GameObject pow;
	private float lifeTime = 10f;
	
	// Use this for initialization
	void Start () 
	{
		Vector3 pos = dummy.transform.position;
		GetComponent<Rigidbody>().AddExplosionForce(power, pos, radius, 10);
	}
	
	// Update is called once per frame
	void Update () 
	{ 
		// Counts down in scaled time, so slow motion during the lose sequence keeps the body
		// around longer in real time.
		lifeTime -= Time.deltaTime;
		if(lifeTime < 0)
		{
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		Instantiate(pow, new Vector3(transform.position.x,0.1f,transform.position.z), Quaternion.identity);
	}
}
