/*
 * Oscillates the object's local position around its starting point on both axes in step, scaled by
 * xMove and yMove.
 */
using UnityEngine;

public class AutoSineMove : MonoBehaviour {
	public float xMove = 1;
	public float yMove = -1;
	
	public float sineSpeed = 1;
	
	private float sineTimer = 0;
	
	private Vector3 startPosition;
	
	void Start(){
		startPosition = transform.localPosition;
	}
	
	void Update(){
		sineTimer += sineSpeed * Time.deltaTime;
		transform.localPosition = startPosition + (Mathf.Sin(sineTimer) * yMove * Vector3.up) + (Mathf.Sin(sineTimer) * xMove * Vector3.right);
	}
	
	public void Reset() {
		// Since sin(0) is 0, the next Update puts the object back near its start position.
		sineTimer = 0;
	}
}
