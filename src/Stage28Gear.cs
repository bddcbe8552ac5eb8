/*
 * Spins the object a full turn around its local z axis every fullSpinTime, looping, in the chosen
 * direction.
 */
using UnityEngine;

public class Stage28Gear : MonoBehaviour
{
	public bool spinClockwise = true;
	public float fullSpinTime = 2;
	
	// Use this for initialization
	void Start () {
		Vector3 spinDir = spinClockwise ? Vector3.back : Vector3.forward;
		LeanTween.rotateAroundLocal(gameObject, spinDir, 360, fullSpinTime).setLoopClamp();
	}
}
