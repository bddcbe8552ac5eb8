/*
 * Spins the object without stopping, spinSpeed giving revolutions per second per axis, and writes
 * the accumulated angles to localEulerAngles every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoSpinScript : MonoBehaviour
{

	public Vector3 spinSpeed = new Vector3(1, 0, 0);
	private Vector3 curRotation = new Vector3(0, 0, 0);

	// Use this for initialization
	void Start()
	{
		// Starting from the current orientation continues the spin from wherever the object was
		// placed.
		curRotation = transform.localEulerAngles;
	}

	// Update is called once per frame
	void Update()
	{

		// Times 360 turns revolutions into degrees; spinSpeed.x = 1 adds 360 degrees per second.
		curRotation.x += Time.deltaTime * spinSpeed.x * 360;
		curRotation.y += Time.deltaTime * spinSpeed.y * 360;
		curRotation.z += Time.deltaTime * spinSpeed.z * 360;

		// One wrap per frame keeps each angle near 0 to 360 as long as a single frame adds under a
		// full turn.
		if (curRotation.x > 360)
		{
			curRotation.x -= 360;
		}
		else if (curRotation.x < 0)
		{
			curRotation.x = 360 + curRotation.x;
		}

		if (curRotation.y > 360)
		{
			curRotation.y -= 360;
		}
		else if (curRotation.y < 0)
		{
			curRotation.y = 360 + curRotation.y;
		}


		if (curRotation.z > 360)
		{
			curRotation.z -= 360;
		}
		else if (curRotation.z < 0)
		{
			curRotation.z = 360 + curRotation.z;
		}

		transform.localEulerAngles = curRotation;
	}
}
