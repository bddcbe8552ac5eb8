using UnityEngine;
using System.Collections;

/*  This script fix the particle system freezing bug when using multi-threaded rendering.
	It's pretty rough and can be called too many times or penalize performance if too many systems are in the scene, but it works.

 	Some tips : 
	- Put this script on a parent GameObject of all your CFX prefab.
	- Disable the script if you're not currently on iPhone (don't use the cost in editor)
	- If too many CFX bursts are played within a few seconds (too many script call), quality settings "Particle raycast budget" might have to be increased.
*/

public class CFX_ShurikenThreadFix : MonoBehaviour {

	ParticleSystem[] systems;

	void OnEnable () {
		// Collected once per enable, so systems parented here later are not covered.
		systems = GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem system in systems) {
			system.enableEmission = false;
		}

		StartCoroutine("WaitFrame");
	
	}
	
	IEnumerator WaitFrame() {
		// Wait until all particles are cleared
		yield return null;

		foreach(ParticleSystem system in systems) {
			system.enableEmission = true;
			// Play(true) also restarts each system's child systems, after one frame with emission
			// off.
			system.Play(true);
		}
	}
}
