/*
 * Turns the FPS weapon into a fly swatter. While the weapon is selected it spawns a fly every
 * second into a fixed pool of 30 slots. Each tap becomes a scripted swing: wind up, slam down at
 * the tap point, then fire the base weapon from the muzzle. Flies report hits through AddHit, and
 * the hit streak decides when the swat-team state is reached. Deselecting stops the spawning and
 * destroys every live fly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPSSwatterWeaponManager : FPSWeaponManager {
	
	private bool isSmacking;

	private Vector3 startSmackPos = new Vector3(2f, -5, 0f);

	public tk2dSprite weaponSprite;

	GameObject[] currentFlies = new GameObject[30];
	GameObject flyPrefab;

	/// <summary>
	/// lastHitSwats counts the hits from the current swing. currentSwats is the running streak,
	/// which is kept only while each swing hits something.
	/// </summary>
	private int lastHitSwats;
	private int currentSwats;
	private int swatsRequired = 10;
	private bool swatTeamReady;

	/// <summary>
	/// False from the start of a swing until its strike has fired, so a new tap cannot restart the
	/// swing partway through.
	/// </summary>
	private bool isCancelable = true;

	public override void SelectWeapon() {

		base.SelectWeapon();

		StartCoroutine("RandomlySpawnFlies");
	}
	
	public override void DeselectWeapon() {

		base.DeselectWeapon();

		StopCoroutine("RandomlySpawnFlies");

		for (int i = 0; i < currentFlies.Length; i++) {
			if (currentFlies[i] != null) {
				Destroy(currentFlies[i]);
			}
		}
	}

	public override void ReselectWeapon() {
		
		base.ReselectWeapon();
		
		StartCoroutine("RandomlySpawnFlies");
	}

	protected override void LateUpdate() {

		// The base drift back to the origin is skipped during a swing so it does not fight the
		// swing tweens.
		if (!isSmacking) {
			base.LateUpdate();
		}
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition) {

		base.TouchAction(touchedObject, touchIndex, touchType, touchPosition);

		if (touchType == TouchType.Began) {
			Utils.ScaleTo(weaponSprite.gameObject, Vector3.one * 1.2f, 0.1f);
		}
	}

	protected override void FireWeapon (Vector3 targetPosition, bool isAutoFire) {

		// A tap outside cooldown starts a swing. Auto-fire requests, including the strike the
		// swing itself sends, go straight to the base firing with isAutoFire set to false, so the
		// click cooldown applies.
		if (!isSmacking && isCancelable && coolDownTimer <= 0 && !isAutoFire) {
			isSmacking = true;
			isCancelable = false;
			StopCoroutine("AttackAtPosition");
			StartCoroutine("AttackAtPosition", targetPosition);
		} else if (isAutoFire) {
			base.FireWeapon(targetPosition, false);
		}

	}

	IEnumerator RandomlySpawnFlies() {

		while (true) {
			yield return new WaitForSeconds(1f);

			if (flyPrefab == null) {
				flyPrefab = Resources.Load("Prefabs/Weapons/FPSSwatterFly") as GameObject;
			}
			
			// The first empty slot gets the fly; a destroyed fly compares equal to null, so its
			// slot is reused. When all 30 slots are live, no fly spawns on that tick.
			for (int i = 0; i < currentFlies.Length; i++) {
				if (currentFlies[i] == null) {
					// Flies start at y = -10 with x between -3 and 3, the same height at which
					// squished flies are removed.
					currentFlies[i] = (GameObject)Instantiate(flyPrefab, new Vector3(UnityEngine.Random.Range(-3f, 3f), -10f, 0f), Quaternion.identity);
					currentFlies[i].GetComponent<FPSSwatterFlyScript>().SetManager(this, swatTeamReady);
					break;
				}
			}
		}
	}

	IEnumerator AttackAtPosition(Vector3 position) {

		Utils.MoveTo(gameObject, startSmackPos, 0.1f);
		Utils.RotateTo(gameObject, -Vector3.forward * 80f, 0.1f);
		yield return new WaitForSeconds(0.1f);

		Utils.MoveTo(gameObject, position + Vector3.down * 2.5f, 0.05f);
		Utils.RotateTo(gameObject, Vector3.zero, 0.05f);
		Utils.ScaleTo(weaponSprite.gameObject, Vector3.one * 0.9f, 0.05f);
		yield return new WaitForSeconds(0.05f);

		// This checks the previous swing's hits. If it hit nothing, the streak restarts; for
		// example, swings hitting 1, 1 and then 0 flies leave currentSwats at 2 until the next
		// swing resets it.
		if (lastHitSwats == 0) {
			currentSwats = 0;
		}
		lastHitSwats = 0;

		// Passing true routes the strike through the auto-fire branch into the base FireWeapon.
		FireWeapon(muzzle.transform.position, true);
		Utils.ScaleTo(weaponSprite.gameObject, Vector3.one, 0.1f);

		isCancelable = true;

		// A 0.2 s recovery before the base positioning resumes and another swing can start.
		yield return new WaitForSeconds(0.2f);

		isSmacking = false;
	}

	public void AddHit() {
		lastHitSwats++;
		currentSwats++;
		// Strictly greater than 10, so from the 11th hit in a streak onward, each further hit adds
		// objective progress again.
		if (currentSwats > swatsRequired) {
			swatTeamReady = true;
			Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objSwatTeam, 1);
		}
	}
}
