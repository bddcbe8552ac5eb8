/*
 * Touch-driven launcher that fires a normal projectile when a touch is released, or a big
 * projectile while the touch is held and moved once a charge delay has passed. A touch that begins
 * starts the charge timer and a coroutine that switches the sprite to the attack loop after 0.2 s.
 * Release cancels that coroutine and restores the idle animation if it had switched. hasBigPooped
 * suppresses the release shot when a big shot has fired during the same touch. CreateBigWeapon
 * applies the same active-weapon limit as normal shots, then spawns and registers bigWeaponPrefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPSHamsterGunWeaponManager : FPSWeaponManager {
	public LWFSprite lwfSprite;
	public GameObject bigWeaponPrefab;
	public float chargedPooTime = 1;
	/// <summary>
	/// Update counts this down, and a big shot is allowed only once it has reached zero.
	/// </summary>
	private float chargePooTimer = 0;

	private bool isPooping = false;
	private bool hasBigPooped = false;

	public bool doSideViewRotation = false;
	public Transform gunPointingTransform;
	protected Vector3 pointingOffset = Vector3.zero;
	public float maxRotation = 35f;
	public float minRotation = -20f;

	private bool hasChangedAnimation;
	
	public virtual void Start () {
		lwfSprite.PlayAnimation("Idle", LWFAnimationClipType.Loop);
	}

	protected override void Update () {
		base.Update ();

		if (chargePooTimer > 0) {
			chargePooTimer -= Time.deltaTime;
		}
	}

	public override void TouchAction (TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition) {
		if (!enabled)
			return;
		
		touchedThisFrame = true;
		if (touchType == TouchType.Began) {
			isPooping = true;
			StartCoroutine("ChangeAnimationSoon");
			chargePooTimer = chargedPooTime;
		}
		
		if (touchType == TouchType.Moved) {
			// While the touch keeps moving, big shots repeat. Each one resets the charge timer and
			// sets the auto-fire cooldown, so the gap between them is the longer of chargedPooTime
			// and that cooldown.
			if (chargePooTimer <= 0 && coolDownTimer <= 0) {
				FireBigWeapon(touchPosition);
				hasBigPooped = true;
			}
		}

		if (touchType == TouchType.Ended) {
			isPooping = false;
			// A tap, or a hold that never produced a big shot, fires a normal projectile on
			// release.
			if (!hasBigPooped) {
				FireWeapon(touchPosition, false);
			}
			hasBigPooped = false;

			// The coroutine was started by name, so it can be stopped by name here before its 0.2
			// s wait ends.
			StopCoroutine("ChangeAnimationSoon");
			if (hasChangedAnimation) {
				lwfSprite.PlayAnimation("Idle", LWFAnimationClipType.Loop);
				hasChangedAnimation = false;
			}
		}
		
		UpdateLauncherPosition (touchPosition);
		UpdateLauncherRotation (touchPosition);
	}

	protected virtual void FireBigWeapon(Vector3 targetPosition) {
		if (coolDownTimer <= 0) {
			Vector3 muzzlePos = Singleton<FPSCamera>.instance.camera.WorldToScreenPoint(muzzle.position);
			muzzlePos = Camera.main.ScreenToWorldPoint(muzzlePos);
			WeaponScript bigWeapon = CreateBigWeapon(muzzlePos, transform.rotation);
			if (bigWeapon != null) {
                if (bigWeapon is FPSWeaponScript) {
                    ((FPSWeaponScript)bigWeapon).LaunchWeapon(muzzlePos, targetPosition);
				}

				coolDownTimer = coolDownAutoFire[weaponLevel];
				chargePooTimer = chargedPooTime;
				FireWeaponAnimation();
			}
	    }
	}

	public virtual WeaponScript CreateBigWeapon(Vector3 spawnPos, Quaternion rotation) {
		// A negative maximumCount means no limit. For example, with a limit of 3 and 3 weapons
		// active, this either returns null or destroys the oldest weapon before spawning.
		if (maximumCount[weaponLevel] >= 0 && allActiveWeapons.Count >= maximumCount[weaponLevel]) {
			if (maxCountPreventsCreation) {
				return null;
			} else {
				// Too many weapons out: destroy the oldest one
				if (allActiveWeapons[0] != null) {
					(allActiveWeapons[0] as WeaponScript).DestroyWeapon();
				}
			}
		}

		GameObject weaponObject = null;
		WeaponScript weapon = null;

		if (weaponObject == null) {
			weaponObject = Instantiate(bigWeaponPrefab, spawnPos, rotation) as GameObject;
			if (weaponObject != null) {
				RecycleObject recycleObject = weaponObject.GetComponent<RecycleObject>();
				if (recycleObject != null) {
					// The recycle handler from the base manager is attached if the prefab has a
					// RecycleObject.
					recycleObject.Init(RecycleObjectsHandler);
				}
			} else {
				Debug.LogError("Unable to instantiate <" + bigWeaponPrefab + ">");
			}
		}
		
		if (weaponObject != null) {
			weapon = weaponObject.GetComponent<WeaponScript>();
			if (weapon != null) {
				weapon.InitWeapon(weaponLevel);
				weapon.ApplyCustomization(currentCustomization);
				// WeaponDestroyHandler is subscribed to the weapon's destruction, and the weapon
				// joins allActiveWeapons, which the limit check above counts.
				weapon.destroyWeaponDelegate += WeaponDestroyHandler;
				
				allActiveWeapons.Add(weapon);
				Singleton<WeaponController>.instance.RegisterWeapon(weaponObject);
			} else {
				Debug.LogError("Unable to find WeaponScript in <" + weaponObject + ">");
			}
		}
		return weapon;
	}

	protected override void UpdateLauncherRotation (Vector3 targetPosition) {
		if (doSideViewRotation) {
			// The aim is offset by 10 units along the pointing transform's up, and only the roll
			// about z is kept.
			pointingOffset = gunPointingTransform.rotation * (10 * Vector3.up);
			
			// hmm, need to project onto "screen" plane
			targetPosition = Camera.main.WorldToScreenPoint (targetPosition);
			targetPosition = Singleton<FPSCamera>.instance.camera.ScreenToWorldPoint (targetPosition);
			targetPosition += pointingOffset;
			targetPosition.z = 0;
			Quaternion newRotation = Quaternion.LookRotation (targetPosition - gunPointingTransform.position, Vector3.back);
			newRotation.x = 0;
			newRotation.y = 0;
			
			Vector3 deltaRotation = transform.rotation.eulerAngles - gunPointingTransform.rotation.eulerAngles;
			
			newRotation *= Quaternion.Euler(deltaRotation);
			newRotation.x = 0;
			newRotation.y = 0;
			
			Quaternion lerpRotation = Quaternion.Lerp (transform.rotation, newRotation, Time.deltaTime * speedRotation);
			
			Vector3 eulerAngle = lerpRotation.eulerAngles;
			
			// eulerAngles gives 0 to 360, so values over 180 become negative before clamping. For
			// example, 340 becomes -20, the lower limit.
			if (eulerAngle.z > 180) {
				eulerAngle.z -= 360;
			}
			if (eulerAngle.z < minRotation) {
				eulerAngle.z = minRotation;
			}
			if (eulerAngle.z > maxRotation) {
				eulerAngle.z = maxRotation;
			}
			transform.rotation = Quaternion.Euler(eulerAngle);
		} else {
			base.UpdateLauncherRotation (targetPosition);
		}
	}

	private IEnumerator ChangeAnimationSoon() {
		yield return new WaitForSeconds(0.2f);
		lwfSprite.PlayAnimation("Attack", LWFAnimationClipType.Loop);
		hasChangedAnimation = true;
	}
}
