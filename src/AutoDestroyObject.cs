/*
 * Destroys its object after destroyTime seconds, or earlier through DestroyNow. It can spawn an
 * effect at the object's position, notify a callback, and let particle systems wind down or the
 * object fade out first. The countdown coroutine is started by name so the reset and stop methods
 * can cancel it by that same name.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyObject : MonoBehaviour {
	public float destroyTime;
	
	private bool destroying = false;
	
	//PS support
	public bool useParticleSystem = false;
	public GameObject autoDestroyPS;
	
	public ParticleSystem rampDownPS;
	public ParticleSystem rampDownPS2;
	
	//delegate
	public delegate void DestroyObjectCall();
	public DestroyObjectCall destroyObjectCall;
	
	public bool fadeOut;
	public bool fadeChildren;
	public float fadeOutTime;
	
	// Use this for initialization
	void Start () {
		StopCoroutine("destoryObject");
		StartCoroutine("destoryObject");
	}
	
	IEnumerator destoryObject()
	{
		yield return new WaitForSeconds(destroyTime);
		DestroyNow();
	}
	
	public virtual void DestroyNow() {
		// Keeps the destruction steps from running twice, for example when the timer fires after a
		// manual DestroyNow.
		if (destroying) return;
		
		destroying = true;
		
		if (useParticleSystem && autoDestroyPS != null) {
			GameObject tempGO = (GameObject)GameObject.Instantiate(autoDestroyPS);
			tempGO.gameObject.transform.position = gameObject.transform.position;
		}
		
		if (destroyObjectCall != null) {
			destroyObjectCall();
		}
		
		// Order of preference: both ramp-down systems, then one, then fade, then immediate
		// destruction.
		if (rampDownPS != null && rampDownPS2 != null) {
			StartCoroutine(destroyAfterPS2(rampDownPS, rampDownPS2));
		} else if (rampDownPS != null) {
			StartCoroutine(destroyAfterPS(rampDownPS));
		} else if (fadeOut) {
			StartCoroutine(fadeOutAndDestroy());
		} else {
			Destroy(gameObject);
		}
	}
	
	IEnumerator fadeOutAndDestroy() {
		if (fadeChildren) {
			for (int i=0; i < transform.childCount; i++) {
				Utils.FadeTo(transform.GetChild(i).gameObject, 0, fadeOutTime);
			}
		}
		Utils.FadeTo(gameObject, 0, fadeOutTime);
		yield return new WaitForSeconds(fadeOutTime);
		Destroy(gameObject);
	}
	
	IEnumerator destroyAfterPS(ParticleSystem ps){
		ps.enableEmission = false;
		ps.loop = false;
		while(ps.IsAlive()){yield return new WaitForSeconds(0.1f);}
		Destroy(gameObject);
	}
	
	IEnumerator destroyAfterPS2(ParticleSystem ps, ParticleSystem ps2){
		ps.enableEmission = false;
		ps.loop = false;
		
		ps2.enableEmission = false;
		ps2.loop = false;
		
		// Waiting ends as soon as either system has no live particles left.
		while(ps.IsAlive() && ps2.IsAlive()){yield return new WaitForSeconds(0.1f);}
		Destroy(gameObject);
	}
	
	public void ResetDestroyTimer(float newDestroyTime){
		// The new time replaces what remained: the countdown restarts from the full
		// newDestroyTime.
		destroyTime = newDestroyTime;
		StopCoroutine("destoryObject");
		StartCoroutine("destoryObject");
	}
	
	public void ResetDestroyTimer() {
		// Restarts the full countdown: with destroyTime 3, a reset 2 s in destroys the object 5 s
		// after it started.
		StopCoroutine("destoryObject");
		StartCoroutine("destoryObject");
	}
	
	public void StopDestroyTimer(){
		StopCoroutine("destoryObject");
	}
}
