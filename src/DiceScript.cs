/*
 * Rotates the object by degree around Y every travelTime seconds, with each turn taking the whole
 * interval, so it turns continuously.
 */
using UnityEngine;

public class DiceScript : MonoBehaviour {
	
	public float degree = 10f;
	public float travelTime = 1f;
	
	void Start () {
		InvokeRepeating("RotateDiceJoint", 0f, travelTime);
	}

	void RotateDiceJoint() {
		Utils.RotateBy (gameObject, new Vector3(0,degree,0), travelTime);
	}

}
