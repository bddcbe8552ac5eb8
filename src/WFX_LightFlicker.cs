/*
 * Toggles its light on and off, holding each state for time seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {

	float timer;
	public float time = 0.05f;

	void Start() {
		timer = time;
		StartCoroutine("Flicker");
	}
	
	// Flickers the light on/off
	IEnumerator Flicker () {
		while (true) {
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			do {
				timer -= Time.deltaTime;
				yield return null;
			} while (timer > 0);
			// The timer is reset, not carried over: with time 0.05 at 60 fps, each state lasts
			// about three frames.
			timer = time;
		}
	}
}
