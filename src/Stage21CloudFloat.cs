/*
 * Scrolls the object left at speed and snaps it back to where it started once it has drifted twice
 * its sprite width away.
 */
using UnityEngine;

public class Stage21CloudFloat : MonoBehaviour {

	Vector3 originalPosition = Vector3.zero;
	public float speed;
	public float moveDistance;

	void Start() {
		originalPosition = transform.position;
		// This overwrites any moveDistance set in the inspector.
		moveDistance = GetComponent<tk2dSprite>().GetBounds().size.x * 2;
	}

	void Update() {
		transform.Translate(Vector3.left * Time.deltaTime * speed);
		if (Vector3.Distance(transform.position, originalPosition) > moveDistance) {
			transform.position = originalPosition;
		}
	}
}
