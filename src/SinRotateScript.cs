using UnityEngine;

/// <summary>
/// Swings the object about Z in a half sine per rotateTime, reversing and shrinking the angle each
/// swing until it falls below the stop ratio.
/// </summary>
public class SinRotateScript : MonoBehaviour
{
	public float rotateAngle = 5f;
	public float rotateTime = 1f;
	public float rotationDecay = 0.5f; // This is the percentage of how the angle decrases after a rotation
	public float stopRotateAngleRatio = 0.1f; // After all iteration, it will set the angle to 0 if it is less than this ratio of rotateAngle.
	private float currentRotateAngle;
	
	Quaternion fromAngle;
	Quaternion toAngle;
	float sinMultiplier;
	float timer = 0f;
	bool isRotating = false;
	bool initialRotation = false;

	float currentRotateTime = 0f;
	float angleOffset = 0f;


	// Update is called once per frame
	void Update () {
		if (isRotating) {
			timer += Time.deltaTime;

			// The sine is mapped from -1..1 to 0..1, so each swing eases out of fromAngle and into
			// toAngle.
			gameObject.transform.localRotation = Quaternion.Slerp (fromAngle, toAngle, (Mathf.Sin (timer * sinMultiplier + angleOffset)+1f)*0.5f);

			if (timer >= currentRotateTime) {

				if (currentRotateAngle != 0f) {
					// Example with defaults: 5, -2.5, then 1.25 is at or below 0.5 times 5... no,
					// above it; 0.625 then 0.3125, which is at or below 0.5 and ends as 0.
					float newAngle = Mathf.Abs(currentRotateAngle) * rotationDecay;

					if (newAngle <= Mathf.Abs(rotateAngle * stopRotateAngleRatio)) {
						newAngle = 0f; // Stop sine rotation
					} else {
						float multiplier = 1f;
						if (currentRotateAngle > 0) {
							multiplier = -1f;
						}
						newAngle = newAngle * multiplier;
					}

					// A zero angle still runs one last swing back to upright; rotation stops only
					// after that swing ends.
					DoSinRotate (newAngle, false);

				} else {
					isRotating = false;
				}
			}
		}

	}

	public void DoSinRotate (){
		DoSinRotate(rotateAngle);
	}

	void DoSinRotate (float newAngle, bool initialRotation = true){
		currentRotateAngle = newAngle;
		timer = 0f;
		fromAngle = gameObject.transform.localRotation;
		toAngle = Quaternion.Euler (0f, 0f, currentRotateAngle);
		
		currentRotateTime = rotateTime;
		if (initialRotation) {
			// Starting halfway through the half sine makes the first swing jump straight to
			// toAngle.
			timer = currentRotateTime * 0.5f; // start at top
		}
	
		// Pi over rotateTime means one swing covers half a sine cycle.
		sinMultiplier = Mathf.PI / Mathf.Abs (currentRotateTime); // to cover 2 * PI in rotateTime
		angleOffset = -Mathf.PI*0.5f; // start at top
		isRotating = true;
	}
}
