/*
 * Endlessly fades fadeObject out and back in, holding each state for fadehHoldTime seconds.
 */
using UnityEngine;
using System.Collections;

public class RuinsFadeScript : MonoBehaviour {
	
	public GameObject fadeObject;	
	
	public float fadeInTime = 1f;
	
	public float fadeOutTime = 1f;
	
	public float fadehHoldTime = 10f;
	
	void Start () {
		StartCoroutine(FadeInOut());
	}
	
	private IEnumerator FadeInOut() {
		while (true) {
			//Stay Faded In
			yield return new WaitForSeconds(fadehHoldTime);
			
			//Fade Out
			Utils.FadeTo(fadeObject, 0f, fadeOutTime);
			
			//Stay Faded Out
			yield return new WaitForSeconds(fadehHoldTime);
			
			//Fade In
			Utils.FadeTo(fadeObject, 1f, fadeInTime);
		}
	}
}
