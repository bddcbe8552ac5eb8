/*
 * Drives an array of FloorLight meshes. Lights without a BoxCollider change every 0.5 s according
 * to the mode. Boss-collidable lights show only while a boss body part touches them, unless
 * ignoreBossCollisions hands every light to the timed pattern.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorLightsScript : MonoBehaviour {
	public enum FloorMode {None, EverySecondLight, RandomLights};

	private FloorMode mode;
	public FloorLight[] allLights;

	private bool ignoreBossCollisions = false;

	// Use this for initialization
	void Start () {
		for (var x = 0; x < allLights.Length; x++) {
			allLights[x].OnBossTouch += OnFloorLightCollideBoss;
			allLights[x].OnBossLeave += OnFloorLightLeaveBoss;
		}

		mode = FloorMode.RandomLights;
		
		StartCoroutine ("AlternateLights");
	}

	private void OnFloorLightCollideBoss(FloorLight light) {
		if (!ignoreBossCollisions) {
			light.meshRend.enabled = true;
		}
	}

	private void OnFloorLightLeaveBoss(FloorLight light) {
		if (!ignoreBossCollisions) {
			light.meshRend.enabled = false;
		}
	}

	IEnumerator AlternateLights() {
		int changeCount = 0;
		while (true) {
			yield return new WaitForSeconds(0.5f);

			for (var x = 0; x < allLights.Length; x++) {
				if (!allLights[x].isBossCollidable || ignoreBossCollisions) {
					if (mode == FloorMode.EverySecondLight) {
						// Odd counts light the even indices and even counts light the odd ones, so
						// with four lights, 0 and 2 alternate with 1 and 3 every half second.
						if (changeCount % 2 != 0) {
							allLights[x].meshRend.enabled = (x % 2 == 0);
						} else {
							allLights[x].meshRend.enabled = ((x + 1) % 2 == 0);
						}
					} else if (mode == FloorMode.RandomLights) {
						allLights[x].meshRend.enabled = (UnityEngine.Random.value > 0.5f);
					}
				}
			}
			changeCount++;
		}
	}
		

}
