/*
 * Fires homing weapons from touch input, subject to a shared cooldown. A touch start only resets
 * the auto-fire delay; drag moves fire once auto-fire is allowed and that delay has run out, and
 * release fires if single fire is allowed. The shot's direction comes from the finger's velocity,
 * and the weapon is spawned at the touch point and launched along it.
 */
using UnityEngine;

public class HomingWeaponManager : WeaponManager {

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position){
		bool fireWeapon = false;
		bool autoFired = false;
		switch(touchType) {
		case TouchType.Began:
			autoFireTimer = coolDownInitialAutoFire;
			break;
			
		case TouchType.Moved:
			if(canAutoFire && autoFireTimer <= 0){
				fireWeapon = true;
				autoFired = true;
			}
		    break;
			
			
		case TouchType.Ended:
			if(canSingleFire){
				fireWeapon = true;
			}
			break;

		default:
			break;
		}
		// coolDownTimer is reset only when a weapon is actually created, so a failed spawn does
		// not use up the cooldown.
		if(fireWeapon && coolDownTimer <= 0f) {

			//Use the velocity as the direction
			Vector3 direction = Singleton<TouchController>.instance.GetTouchVelocity(touchIndex);
			// A slow or still finger gives no usable direction, so a random angle around z is used
			// instead.
			if(direction.magnitude <= AUTO_AIM_THRESHOLD){
				direction = Quaternion.Euler(0f, 0f, Random.Range(0.0f, 360f)) * Vector3.up;
			}
			direction.Normalize();
			
			
			//Default doesnt rotate transform
			Quaternion rotation = Quaternion.identity;
			
			//But we check if we should turn to face the boss
			if(autoAim){
				rotation = Quaternion.LookRotation(direction, Vector3.back);
				rotation.x = 0f;
				rotation.y = 0f;
			}
			
			WeaponScript activeWeapon = CreateWeapon(position, rotation);

			
			if(activeWeapon != null){
				
				
				// Auto-fired and tapped shots use separate cooldown tables indexed by the weapon
				// level.
				coolDownTimer = autoFired ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
				

				DraggableObject draggable = activeWeapon.GetComponentInChildren<DraggableObject>();
				if(draggable != null) {
					// Dragging is turned off and then queued to turn back on after
					// disableDragOnCreateTime, so the new weapon can't be grabbed right away.
					draggable.SetDraggable(false, 0f);
					draggable.SetDraggable(true, disableDragOnCreateTime);
				}
				
				
				Rigidbody rigidBody = activeWeapon.GetComponent<Rigidbody>();
				if(rigidBody != null) {
					Vector3 launchForce = direction * minimumLaunchForce;
					// VelocityChange sets the launch speed directly, ignoring the body's mass.
					rigidBody.AddForce(launchForce, ForceMode.VelocityChange);
				}

			}
			
			
		}
		
	}
}
