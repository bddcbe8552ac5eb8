/*
 * Rocks the object about its local z axis each frame by the sine of a growing timer, times
 * rotAmount degrees.
 */
using UnityEngine;

public class AutoSinRotate : MonoBehaviour {

	private float sineTimer = 0;
	private Vector3 startPosition;

	public float rotAmount = 15;
	public float sineSpeed = 1;

	void Update () {

		sineTimer += sineSpeed * Time.deltaTime;

		transform.localRotation = Quaternion.Euler(Mathf.Sin(sineTimer) * rotAmount * Vector3.forward);
	}

	public void Reset()
	{
		// Zeroing the timer restarts the swing from the neutral angle.
		sineTimer = 0;
	}

}
