/*
 * Applies custom gravity on Start and resets it when destroyed.
 */
using UnityEngine;

public class LowGravityPhysicsScript : MonoBehaviour {

	public float gravity = 1;

	protected void Start () {
		Utils.SetGravity(gravity);
	}

	protected void OnDestroy () {
		Utils.ResetGavity();
	}
}
