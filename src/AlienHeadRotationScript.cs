/*
 * Sways this object's local z rotation on a sine, each instance with its own random time offset
 * and swing in degrees.
 */
using UnityEngine;

public class AlienHeadRotationScript : MonoBehaviour {

	float animDelay;
	float animSpeed;
	
	void Start()
	{
		animDelay = Random.Range(0, 50);
		animSpeed = Random.Range(10, 20);
	}
	
	void Update()
	{
		transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, Mathf.Sin((Time.time+animDelay) * 1f) * animSpeed));
	}

}
