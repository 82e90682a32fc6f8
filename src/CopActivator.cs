/*
 * When a Player-tagged collider enters, wakes the assigned cop through its CopController once,
 * then deactivates this trigger.
 */
using UnityEngine;

public class CopActivator : MonoBehaviour {

	public GameObject Cop;

	void OnTriggerEnter(Collider collider){

		if (collider.gameObject.tag == "Player")
						if (Cop != null) {
								CopController cp = Cop.GetComponent<CopController>();
								cp.ReadyForAction();
								gameObject.SetActive(false);
						}

	}

}
