/*
 * Runs a repeating earthquake alarm. Start hides the lights, places the roof dust by device type
 * and begins SetOffAlarm, which loops forever. Each pass waits 10 s, then shakes the camera, tints
 * the screen, raises dust, blinks the lights with an alarm sound and sends the local boss running
 * around the screen, clearing everything 20 s later. Unlocking runs the same sequence at once
 * through UnlockHelper, which stops the pending loop first and restarts it at the end. Both
 * sequences share BlinkLights and currentAlarm, the latest alarm sound, which the cleanup stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlertLightsScript: StageFeatureScript {
	public GameObject tubeLights;
	public GameObject accentLights;
	public GameObject tint;
	public ParticleSystem dustRoofPS;
	public Transform regularDustPos;
	public Transform iPadDustPos;
	
	
	private AudioSource currentAlarm;

	
	private void Start () {	
		tubeLights.SetActive (false);
		accentLights.SetActive (false);
		tint.SetActive (false);
		if (GameModel.IsIPad()) {
			dustRoofPS.transform.position = iPadDustPos.position;
		} else {
			dustRoofPS.transform.position = regularDustPos.position;
		}
		dustRoofPS.Stop ();
		// Started by name so that UnlockHelper can stop it with StopCoroutine("SetOffAlarm").
		StartCoroutine ("SetOffAlarm");
	}
	
	

	protected override void OnFeatureUnlocked ()
	{
		base.OnFeatureUnlocked ();
		
		StartCoroutine (UnlockHelper ());
	}

	IEnumerator UnlockHelper ()
	{
		// Wait for boss to grow from egg
		// Wait one frame for stage elevator to get going
		yield return null;
		yield return null;
		// another frame for egg script to say boos unlocked
		
		StopCoroutine ("SetOffAlarm");
		// The pending alarm loop was stopped just above, so the two sequences do not overlap.
		AudioController.instance.PlaySound (SoundEnum.Earthquake, gameObject, 1.5f);
		tint.SetActive (true);
		dustRoofPS.Play ();
		StartCoroutine ("BlinkLights");
		var camScript = Singleton<MainCameraScript>.instance;
		camScript.shakeCamera (0.3f, 0.0005f);	
		yield return new WaitForSeconds(1f);
		
		BossController.instance.GetLocalBoss ().bossActionMachine.PlayState (BossActionStateID.RunAroundScreen);
		
		yield return new WaitForSeconds(12f);
		dustRoofPS.Stop ();
		yield return new WaitForSeconds(8f);
		tint.SetActive (false);
		
		StopCoroutine ("BlinkLights");
		if (currentAlarm != null) {
			currentAlarm.Stop ();
			currentAlarm = null;
		}
		tubeLights.SetActive (false);
		accentLights.SetActive (false);
		StartCoroutine ("SetOffAlarm");
	}
	
	
	
	/// <summary>
	/// One pass lasts 10 + 1 + 12 + 8 = 31 seconds and then starts itself again, so the alarm
	/// repeats about every 31 seconds.
	/// </summary>
	IEnumerator SetOffAlarm() {
		yield return new WaitForSeconds(10f);
		AudioController.instance.PlaySound (SoundEnum.Earthquake, gameObject, 1.5f);
		tint.SetActive (true);
		dustRoofPS.Play ();
		StartCoroutine ("BlinkLights");
		var camScript = Singleton<MainCameraScript>.instance;
		camScript.shakeCamera (0.3f, 0.0005f);	
		yield return new WaitForSeconds(1f);
		
		 BossController.instance.GetLocalBoss ().bossActionMachine.PlayState (BossActionStateID.RunAroundScreen);

		
		yield return new WaitForSeconds(12f);
		dustRoofPS.Stop ();
		yield return new WaitForSeconds(8f);
		tint.SetActive (false);
		
		StopCoroutine ("BlinkLights");
		if (currentAlarm != null) {
			currentAlarm.Stop ();
			currentAlarm = null;
		}
		tubeLights.SetActive (false);
		accentLights.SetActive (false);
		StartCoroutine ("SetOffAlarm");
	}



	IEnumerator BlinkLights() {
		while (true) {
			// Each toggle flips both lights; an on phase plays the alarm and lasts 3 s, and an off
			// phase lasts 1 s.
			tubeLights.SetActive (!tubeLights.activeInHierarchy);
			accentLights.SetActive (!accentLights.activeInHierarchy);

			if (tubeLights.activeInHierarchy) {
				currentAlarm = AudioController.instance.PlaySound (SoundEnum.Alarm0, gameObject, 0.3f);
				yield return new WaitForSeconds (3f);
			} else {
				yield return new WaitForSeconds (1f);
			}
			
			
		}
	}
}
