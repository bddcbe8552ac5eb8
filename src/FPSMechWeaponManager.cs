/*
 * Extends the gun manager with an animated display and gun sprites, several muzzles used in turn,
 * and ambient machine sounds. Selecting shows the gun and plays the display's start animation.
 * When that finishes, a beep, a looping hum, the display loop and a random-beep coroutine begin;
 * deselecting stops the hum and that coroutine. The gun sprite plays Start then Loop while
 * touched, and End then Idle on release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPSMechWeaponManager : FPSGunWeaponManager {
	public LWFSprite displayLWF;
	public LWFSprite gunLWF;

	public Transform[] muzzles;
	private int fireCount;

	public AudioClip startBeep;
	public AudioClip periodicBeep;
	public AudioClip machineHum;
	private AudioSource humSound;

	protected override void Awake () {
		base.Awake ();
		displayLWF.animationCompleteDelegate += DisplayAnimationCompleteHandler;
		gunLWF.animationCompleteDelegate += GunAnimationCompleteHandler;
		// The gun sprite stays hidden until the weapon is selected.
		gunLWF.gameObject.SetActive (false);
	}

	public override void TouchAction (TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition) {
		if (coolDownTimer <= 0) {
			// Whenever the cooldown is clear, any touch event moves to the next muzzle in turn.
			// fireCount stays in the range 0 to muzzles.Length - 1, so two muzzles alternate 0, 1,
			// 0.
			muzzle = muzzles[fireCount % muzzles.Length];
			fireCount = (fireCount + 1) % muzzles.Length;
		}

		base.TouchAction (touchedObject, touchIndex, touchType, touchPosition);

		if (touchType == TouchType.Began) {
			gunLWF.PlayAnimation("Start", LWFAnimationClipType.PlayOnce);
		} else if (touchType == TouchType.Ended) {
			gunLWF.PlayAnimation("End", LWFAnimationClipType.PlayOnce);
		}
	}

	public override void SelectWeapon () {
		base.SelectWeapon ();
		gunLWF.gameObject.SetActive (true);
		displayLWF.PlayAnimation("Start", LWFAnimationClipType.PlayOnce);
		gunLWF.PlayAnimation("Idle", LWFAnimationClipType.PlayOnce);
	}

	public override void ReselectWeapon () {
		base.ReselectWeapon ();
		gunLWF.gameObject.SetActive (true);
		displayLWF.PlayAnimation("Start", LWFAnimationClipType.PlayOnce);
		gunLWF.PlayAnimation("Idle", LWFAnimationClipType.PlayOnce);
	}

	public override void DeselectWeapon () {
		base.DeselectWeapon ();

		if (humSound != null && humSound.isPlaying) {
			humSound.Stop();
			// The hum's AudioSource is stopped and destroyed so that the next selection creates a
			// fresh one.
			Destroy(humSound);
		}
		StopCoroutine("BeepRandomly");
	}

	private void DisplayAnimationCompleteHandler(string animationName) {
		if (animationName.Equals("Start")) {
			AudioController.instance.PlaySound(startBeep, null);
			humSound = AudioController.instance.PlaySound(machineHum, null);
			humSound.loop = true;
			displayLWF.PlayAnimation("Loop", LWFAnimationClipType.Loop);
			StartCoroutine("BeepRandomly");
		} else if (animationName.Equals("Loop")) {
			// Each completed display loop beeps with an 80% chance, then replays the loop once, so
			// this handler runs again after every pass.
			if (Random.value > 0.2f) {
				AudioController.instance.PlaySound(periodicBeep, null);
			}
			displayLWF.PlayAnimation("Loop", LWFAnimationClipType.PlayOnce);
		}
	}

	private void GunAnimationCompleteHandler(string animationName) {
		if (animationName.Equals("End")) {
			gunLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
		} else if (animationName.Equals("Start")) {
			gunLWF.PlayAnimation("Loop", LWFAnimationClipType.Loop);
		}
	}

	private IEnumerator BeepRandomly() {
		while (true) {
			// A beep plays every 2 to 3 seconds, with a 70% chance of a second beep 0.1 s later.
			yield return new WaitForSeconds(Random.Range(2f, 3f));
			AudioController.instance.PlaySound(periodicBeep, null);
			if (Random.value > 0.3f) {
				yield return new WaitForSeconds(0.1f);
				AudioController.instance.PlaySound(periodicBeep, null);
			}
		}
	}
}
