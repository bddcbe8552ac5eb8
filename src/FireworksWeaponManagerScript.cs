/*
 * Launches firework rockets from touch input and tracks how many in a row reach the top of the
 * screen. TouchAction picks a shot from the touch phase and cooldown timers, aims with the swipe
 * velocity or toward the nearest boss head, spawns the rocket just outside the camera bounds built
 * in Start, and pushes it along the aim. CreateWeapon gives each rocket a reference back to this
 * manager, and rockets report through SetPassedCeiling. After numHitsRequired successes in a row,
 * a spark effect is attached to the boss and objective progress is added.
 */
using UnityEngine;

public class FireworksWeaponManagerScript : WeaponManager {

	private float cameraHeight;
	private float cameraWidth;

	private Bounds cameraBounds;

	public GameObject sparksPS;
	public AudioClip sparkleSound;

	private int numHits;
	/// <summary>
	/// Consecutive ceiling passes needed. Any rocket reporting a failure resets the streak to zero.
	/// </summary>
	private int numHitsRequired = 5;

	protected virtual void Start () {

		// orthographicSize is half the view height, so doubling gives the full height. For
		// example, size 5 at aspect 1.6 gives a 16 by 10 view.
		cameraHeight = Camera.main.orthographicSize * 2.0f;
		cameraWidth = Camera.main.aspect * cameraHeight;

		// Bounds size is built as (width, height), so the x extent is the camera width and the y
		// extent the height.
		cameraBounds = new Bounds(Camera.main.transform.position, new Vector3(cameraWidth, cameraHeight, 250));
	}
	
	public override void TouchAction (TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {
		bool shootGun = false;		
		bool isAutoShot = false;

		if (touchType == TouchType.Began) {
			// A new touch only arms the auto-fire delay. Shots come from later moves or the
			// release.
			autoFireTimer = coolDownInitialAutoFire;
		}
		else if (touchType == TouchType.Moved) {
			if (canAutoFire && autoFireTimer <= 0) {
				shootGun = true;
				isAutoShot = true;
			}
		}
		else if (touchType == TouchType.Ended) {
			if (canSingleFire) {
				shootGun = true;
			}
		}

		// Both the auto and release paths still need the shared cooldown to have run out.
		if (shootGun &&  coolDownTimer <= 0) {
			Vector3 aimVector = TouchController.instance.GetTouchVelocity(touchIndex);

			// A slow or still swipe, at or below AUTO_AIM_THRESHOLD, is replaced by a unit vector
			// toward the nearest boss head. With no boss, the weak swipe is kept.
			if (autoAim && aimVector.magnitude <= AUTO_AIM_THRESHOLD) {
				BossScript boss = BossController.instance.GetClosestBoss(position);
				
				if (boss != null) {
					aimVector = (boss.head.transform.position - position).normalized;
				}
				
			}
			
			Quaternion lookRotation = Quaternion.identity;
			
			if (autoAim) {
				lookRotation = Quaternion.LookRotation(aimVector, Vector3.back);
				
				// Keeping only the z and w parts leaves a turn about the z axis, so the rocket
				// rotates only within the screen plane.
				lookRotation.x = 0;
				lookRotation.y = 0;
			}
			
			// Steps backwards along the aim in 0.2 units until outside the camera bounds, so the
			// rocket spawns off screen and flies in. A zero aim vector makes the step zero, so
			// the rocket then spawns at the touch position.
			Vector3 addVector = aimVector.normalized * -0.2f;
			Vector3 outsideVector = position;
			while(addVector != Vector3.zero && cameraBounds.Contains(outsideVector))
			{
				outsideVector += addVector;
			}
			WeaponScript newWeapon = CreateWeapon(outsideVector, lookRotation);

			if (newWeapon != null) {
				// The cooldown is set only when a rocket was created. Auto shots use the
				// coolDownAutoFire entry for weaponLevel, and release shots use coolDownClick.
				coolDownTimer = (isAutoShot)? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
									
				DraggableObject newWeaponDraggableObject = newWeapon.GetComponentInChildren<DraggableObject>();
				if (newWeaponDraggableObject != null) {
					// Dragging is switched off at once and turned back on after
					// disableDragOnCreateTime.
					newWeaponDraggableObject.SetDraggable(false, 0.0f);
					newWeaponDraggableObject.SetDraggable(true, disableDragOnCreateTime);
				}
				
				Rigidbody weaponRigidbody = newWeapon.GetComponent<Rigidbody>();
								
				if (weaponRigidbody != null) {
					aimVector *= launchForceMultiplier;

					// Example: an aim of (0.5, 0) with multiplier 10 has magnitude 5. If
					// minimumLaunchForce is 8, it becomes (8, 0). A zero aim stays zero because
					// its normalized form is zero.
					aimVector = (aimVector.magnitude < minimumLaunchForce)? aimVector.normalized*minimumLaunchForce : aimVector;
					
					// VelocityChange ignores the rigidbody's mass.
					weaponRigidbody.AddForce(aimVector, ForceMode.VelocityChange);
				}
			}
		}
	}

	public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {
		WeaponScript newWeapon = base.CreateWeapon(spawnPos, rotation);

		if (newWeapon != null) {
			FireworksWeaponScript script = newWeapon.GetComponent<FireworksWeaponScript>();
			if (script != null) {
				script.SetManager(this);
			}
		}

		return newWeapon;
	}

	/// <summary>
	/// A true report extends the streak and a false one clears it.
	/// </summary>
	public void SetPassedCeiling(bool passedCeiling) {
		if (passedCeiling) {
			numHits++;
			if (numHits >= numHitsRequired) {
				numHits = 0;
				BossScript boss = BossController.instance.GetLocalBoss();
				
				if (boss != null) {
					// The effect is spawned at the origin and then reparented to the boss body at
					// local (0, 0, -0.5) so it follows the boss.
					GameObject newSparkCloud = StageController.instance.CreateManagedPS(sparksPS, Vector3.zero, Quaternion.identity);
					if (newSparkCloud != null) {
						AudioController.instance.PlaySound(sparkleSound, null, 1);
						newSparkCloud.transform.parent = boss.body.transform;
						newSparkCloud.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f);
					}
				}

				// Progress is added for every completed streak, even when no local boss was found.
				ObjectiveController.instance.TryAndAddProgress (ObjectiveID.objFireworks, 1);
			}
		}
		else {
			numHits = 0;
		}
	}

}
