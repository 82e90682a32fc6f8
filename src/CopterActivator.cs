/*
 * Starts the copter's chase when a Player-tagged object enters this trigger, then deactivates
 * itself.
 */
using UnityEngine;

public class CopterActivator : MonoBehaviour
{
	public GameObject Copter;

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			this.Copter.GetComponent<CopterController>().ReadyForAction();
			base.gameObject.SetActive(false);
		}
	}
}
