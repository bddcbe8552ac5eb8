/*
 * Flies a rock outward along this object's local y axis, growing it as it goes. It then restarts
 * with a new random heading, distance, duration, size and spin.
 */
using UnityEngine;

public class DebrisScript : MonoBehaviour {
	
	public GameObject rock;
	
	private float meteorTime;
	private float totalTime;
	private float distance;
	private float val;
	private float rockScale;
	private float rockSpin;
	
	private float delayStart;
	private bool firstStart = true;
	
	private float travelAngle;

	void Start () {
		
		rock.SetActive(false);
		
		ResetMeteorValues();
		// Waits 2 to 4 seconds before the rock first appears.
		delayStart = Random.Range(2f, 4f);
	}

	void Update () {
		if(delayStart <= 0){
			if(firstStart){
				rock.SetActive(true);
				firstStart = false;
			}
			// Cubic ease with t = time³ / totalTime, which Lerp clamps to 1. With totalTime 2, the
			// rock reaches distance after about 1.26 s.
			val = Mathf.Lerp (0f, distance, meteorTime * meteorTime * meteorTime / totalTime);
			meteorTime += Time.deltaTime;
			
			// z moves from 0 to -0.05 as val goes from 0 to distance.
			rock.transform.localPosition = new Vector3(0,val,-(val/distance)/20.0f);
			rock.transform.localScale = new Vector3(val * rockScale, val * rockScale, 0);
			rock.transform.Rotate(0,0,rockSpin);
			
			if(val >= distance){
				ResetMeteorValues();
			}
		}
		else{
			delayStart -= Time.deltaTime;
		}
	}

	void ResetMeteorValues(){
		val = 0;
		meteorTime = 0f;
		distance = Random.Range(10f,20f);
		totalTime = Random.Range(2f,4f);
		
		// Random heading of 40 to 129 degrees to either side.
		transform.localRotation = Quaternion.Euler(new Vector3(0,0,Random.Range(40,130) * (Random.Range(0f, 1f) < 0.5f ? 1f : -1f)));

		rockScale = Random.Range(0.02f,0.5f);
		
		rockSpin = Random.Range(-10,10);
	}
}
