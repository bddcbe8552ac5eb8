/*
 * Drives one fly that the swatter can hit. Start computes a box set 5 units inside the current
 * stage's walls and starts two coroutines: one swaps the wing sprites and one randomly changes the
 * flight every 0.2 s. While flying, Update moves the fly forward along its rotation, spins it when
 * it is turning, and steers it back toward the world origin when it leaves the box. Squish is
 * called by the swatter attack. It freezes the fly, reports the hit to the manager given through
 * SetManager, may drop coins, and turns on gravity one second later. The fly is destroyed once it
 * falls below y = -10.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FPSSwatterFlyScript : MonoBehaviour {
	
	/// <summary>
	/// Also switched on and off at random by ChangeDirections, so the fly hovers at times. Squish
	/// clears it and stops that coroutine, so a squished fly stays grounded.
	/// </summary>
	private bool isFlying = true;

	public tk2dSprite wingsSprite;
	public tk2dSprite bodySprite;

	private bool isTurning;
	private bool turningRight;

	private bool isRecentering;

	private bool squished;

	/// <summary>
	/// Units per second along the fly's local up axis.
	/// </summary>
	private float flySpeed = 21f;

	/// <summary>
	/// Filled in Start from the wall positions, moved 5 units inward; for example, a left wall at x
	/// = -20 gives a leftBound of -15.
	/// </summary>
	private float upperBound;
	private float lowerBound;
	private float leftBound;
	private float rightBound;

	/// <summary>
	/// Obtained the first time Update runs while flying, then reused and restarted so the buzz
	/// keeps going; destroyed together with the fly.
	/// </summary>
	private AudioSource buzzing;

	/// <summary>
	/// Set in SetManager when the swat-team body sprite is chosen.
	/// </summary>
	private bool swatTeamFly;

	private FPSSwatterWeaponManager flyManager;
	
	// Use this for initialization
	void Start () {

		leftBound = Singleton<StageController>.instance.currentStage.leftWallGO.transform.localPosition.x + 5f;
		rightBound = Singleton<StageController>.instance.currentStage.rightWallGO.transform.localPosition.x - 5f;
		upperBound = Singleton<StageController>.instance.currentStage.topWallGO.transform.localPosition.y - 5f;
		lowerBound = Singleton<StageController>.instance.currentStage.bottomWallGO.transform.localPosition.y + 5f;

		// Z is forced to 0 so the fly lies on the plane where the swatter's overlap sphere is
		// centred.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0f);

		StartCoroutine("FlapWings");
		StartCoroutine("ChangeDirections");
	}

	void OnDestroy () {
		if (buzzing != null) {
			Destroy(buzzing);
		}
	}

	// Update is called once per frame
	void Update () {

		// Recomputed every frame, so recentering ends as soon as the fly is back inside the box.
		if (isFlying && !CheckBounds()) {
			isRecentering = true;
		} else {
			isRecentering = false;
		}

		if (isFlying) {
			if (buzzing == null) {
				buzzing = AudioController.instance.PlaySound(SoundEnum.FlyBuzz);
			}
			if (!buzzing.isPlaying) {
				buzzing.Play();
			}
			
			// Local up is rotated into world space, so a fly with no rotation climbs straight up;
			// at 21 units/s and 60 fps that is about 0.35 units per frame.
			transform.position += (transform.rotation) * (Vector3.up * flySpeed * Time.deltaTime);
			
			if (isTurning && !isRecentering) {
				// The step is 7 degrees per frame, not per second, so the turn rate depends on the
				// frame rate. Back and forward spin the fly in opposite directions around z.
				transform.localEulerAngles += (!turningRight ? Vector3.back : Vector3.forward) * 7f;
			}

			if (isRecentering) {
				Vector3 dir = Vector3.zero - transform.position;
				// Atan2 measures from +x, and the fly heads along local up, so 90 is subtracted.
				// Example: a fly at (10, 0) gives dir (-10, 0) and atan2 of 180, so the angle is
				// 90, which points local up at (-1, 0), toward the origin.
				float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;
				Quaternion desiredRotation = Quaternion.AngleAxis(angle, Vector3.forward);
				// Slerp with deltaTime * 7 eases the fly toward the heading instead of snapping to
				// it.
				transform.rotation = Quaternion.Slerp(transform.rotation, desiredRotation, Time.deltaTime * 7f);
			}
		} else if (buzzing != null && buzzing.isPlaying) {
			buzzing.Stop();
		}

		if (squished) {
			// Flies spawn at y = -10, so a squished fly is removed once gravity brings it back
			// below that height.
			if (transform.position.y < -10f) {
				Destroy(gameObject);
			}
		}
	}

	private bool CheckBounds() {
		return transform.position.x > leftBound &&
			   transform.position.x < rightBound &&
			   transform.position.y > lowerBound &&
			   transform.position.y < upperBound;
	}
	
	public void Squish() {
		// The guard stops a fly from counting twice when one attack overlaps it more than once.
		if (squished) {
			return;
		}

		wingsSprite.gameObject.SetActive(false);
		bodySprite.SetSprite("SwatterFlyDead");
		isFlying = false;
		squished = true;

		AudioController.instance.PlaySound(SoundEnum.Squish1);

		// flyManager stays null when SetManager was never called, so hits are not counted.
		if (flyManager != null) {

			flyManager.AddHit();
		}

		StopCoroutine("ChangeDirections");
		StartCoroutine("FallSoon");

		// Coins drop 25% of the time; the int Range(1, 6) excludes 6, so 1 to 5 coins drop.
		if (UnityEngine.Random.value < 0.25f)
		{
			Singleton<StageController>.instance.DropCoins(UnityEngine.Random.Range(1, 6), transform.position);
		}
	}
	
	IEnumerator FallSoon() {
		// The dead sprite stays in place for one second before physics takes over; this needs a
		// Rigidbody on the fly.
		yield return new WaitForSeconds(1f);

		Rigidbody rigidBody = GetComponent<Rigidbody>();
		rigidBody.useGravity = true;
		rigidBody.isKinematic = false;
	}
	
	IEnumerator ChangeDirections() {
		while (true) {
			
			yield return new WaitForSeconds(0.2f);
			
			// On each tick, turning toggles with a 40% chance and the turn side with a 50% chance.
			if (UnityEngine.Random.value > 0.6f)
				isTurning = !isTurning;
			if (UnityEngine.Random.value > 0.5f)
				turningRight = !turningRight;
			
			// With a 10% chance flight toggles, and FlapWings is started or stopped to match, so
			// the wings freeze while the fly hovers.
			if (UnityEngine.Random.value > 0.9f)
			{
				isFlying = !isFlying;
				if (isFlying)
				{
					StartCoroutine("FlapWings");
				}
				else
				{
					StopCoroutine("FlapWings");
				}
			}
		}
	}
	
	IEnumerator FlapWings() {
		while (true) {
			wingsSprite.SetSprite("SwatterFlyWingsIn");
			
			// A 0.02 s wait is shorter than most frames, so in practice the wing sprite swaps
			// about once per frame.
			yield return new WaitForSeconds(0.02f);
			
			wingsSprite.SetSprite("SwatterFlyWingsOut");
			
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// Called by the spawner right after Instantiate. Once the streak has unlocked the swat team,
	/// each new fly has a 50% chance to wear the swat-team sprite.
	/// </summary>
	public void SetManager(FPSSwatterWeaponManager weaponManager, bool swatTeamReady) {
		flyManager = weaponManager;
		if (swatTeamReady && UnityEngine.Random.value < 0.5f) {
			swatTeamFly = true;
			bodySprite.SetSprite("SwatterFlySwatTeam");
		}
	}
}
