/*
 * Removes its GameObject once a one-second countdown, driven by frame time, runs out.
 */
using UnityEngine;

public class Explotion : MonoBehaviour
{
	private float duration = 1f;

	private void Start()
	{
	}

	private void Update()
	{
		duration -= Time.deltaTime;
		if (duration <= 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
