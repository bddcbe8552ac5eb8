/*
 * Steps this object up and down in fixed increments between step 1 and numOfSteps - 1, starting at
 * a random step and direction. Between steps it waits for a time shaped by a sine of the current
 * step.
 */
using UnityEngine;

public class GlowLightScript : MonoBehaviour {
	private float currentTime;
	public float cycleTime = 2f;
	public float stepSize = 0.29f;
	public int numOfSteps = 12;
	private int currentStep = 1;
	private bool goingUp = true;
	
	void Start () {
		// Int Range excludes its maximum, so the start step is 1 to numOfSteps - 1.
		currentStep = Random.Range(1, numOfSteps);
		if(currentStep != 1){
			Vector3 newPos = gameObject.transform.position;
			newPos.y += stepSize * (currentStep-1);
			gameObject.transform.position = newPos;
		}
		
		if(Random.value > 0.5){
			goingUp = false;
		}
		
		// The delay is (cycleTime / numOfSteps) * |sin(step / numOfSteps * 360°)|. With the
		// defaults, step 3 waits 2/12 ≈ 0.17 s, while step 6 gives 0, so the next step follows on
		// the next frame.
		currentTime = (cycleTime / numOfSteps) * Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * (((float)currentStep / (float)numOfSteps) * 360)));
	}
	
	void Update () {
		float dt = Time.deltaTime;
		
		if(currentTime > 0){
			currentTime -= dt;
		}
		else{
			Vector3 newPos = gameObject.transform.position;
			if(goingUp){
				newPos.y += stepSize;
				gameObject.transform.position = newPos;
				currentStep ++;
				if(currentStep >= numOfSteps-1){
					goingUp = false;
				}
				
			}
			else{
				newPos.y -= stepSize;
				gameObject.transform.position = newPos;
				currentStep --;
				if(currentStep <= 1){
					goingUp = true;
				}
			}
			currentTime = (cycleTime / numOfSteps) * Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * (((float)currentStep / (float)numOfSteps) * 360)));
		}
	}
}
