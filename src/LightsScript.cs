/*
 * Every deltaTime seconds, hides the last chosen light and shows a random one, which may be the
 * same light; lights needs at least one entry.
 */
using UnityEngine;

public class LightsScript : MonoBehaviour {
	
	public GameObject[] lights;
	public float deltaTime = 1f;
	GameObject currentLight = null;
	void Start () {
		InvokeRepeating("SwitchLight", 0f, deltaTime);
	}
	
	void SwitchLight() {
		if(currentLight){
			currentLight.SetActive(false);
		}
		currentLight = lights[UnityEngine.Random.Range(0, lights.Length)];
		currentLight.SetActive(true);
	}
}
