using UnityEngine;

/// <summary>
/// The on-screen controls that ControlsCtrl switches on. HORIZONTAL is what PlayerController steers
/// by: -1 left, 0 none, 1 right.
/// </summary>
public class VirtualButtons : MonoBehaviour {

	public static float HORIZONTAL = 0;

	void Update () {
		HORIZONTAL = Input.GetAxis ("Horizontal");
	}
}
