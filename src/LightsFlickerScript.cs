/*
 * Makes a mesh flicker at random. After waiting waitTimeMin to waitTimeMax seconds, it hides the
 * mesh for flickerTimeMin to flickerTimeMax seconds. It can leave a spark effect parented to this
 * object, then shows the mesh and starts again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightsFlickerScript : MonoBehaviour {
	
	private MeshRenderer meshComp;

	public Transform sparkPosition;
	public bool shouldSpark;
	public GameObject sparkPS;

	public float waitTimeMin = 0.2f;
	public float waitTimeMax = 10f;

	public float flickerTimeMin = 0.25f;
	public float flickerTimeMax = 0.5f;
	
	void Start () {
		meshComp = GetComponent<MeshRenderer>();
		StartCoroutine ("FlickerRandomly", UnityEngine.Random.Range(waitTimeMin, waitTimeMax));
	}
	

	IEnumerator FlickerRandomly(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		meshComp.enabled = false;
		yield return new WaitForSeconds(UnityEngine.Random.Range(flickerTimeMin, flickerTimeMax));
		if (shouldSpark) {
			var spark = Instantiate(sparkPS, sparkPosition.position, Quaternion.identity) as GameObject;
			// Parenting makes the spark follow this object.
			spark.transform.parent = this.transform;
			
		}
		meshComp.enabled = true;
		StartCoroutine ("FlickerRandomly", UnityEngine.Random.Range(waitTimeMin, waitTimeMax));
	}
}
