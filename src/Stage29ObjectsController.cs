/*
 * Stops the object sinking below its starting height by snapping it back to its Awake position.
 */
using UnityEngine;

public class Stage29ObjectsController : MonoBehaviour
{
	Vector3 initialPosition = Vector3.zero;

	void Awake() {
		initialPosition = this.transform.position;
	}

	void Update() {
		if (this.transform.position.y < initialPosition.y) {
			this.transform.position = initialPosition;
		}
	}
}
