/*
 * Turns touches into launched fireballs. A touch start primes the auto-fire timer, a moving touch
 * fires when auto-fire is allowed and that timer has run out, and a touch end fires a single shot
 * if allowed. Every shot also needs coolDownTimer to have run out. The fireball is created at the
 * touch, marked thrown on a fast swipe and briefly made undraggable. It is then launched along the
 * touch velocity, which is raised to a minimum force, with an optional random spin.
 */
using UnityEngine;
using System;

//------------------------------------------------------------------------
public class FireballWeaponManagerScript : WeaponManager
{
	//------------------------------------------------------------------------
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		bool fire = false;
		bool isAutoFire = false;
		if (touchType == TouchType.Began)
		{
			autoFireTimer = coolDownInitialAutoFire;
		}
		else if (touchType == TouchType.Moved)
		{
			if(canAutoFire == true && autoFireTimer <= 0f)
			{
				fire = true;
				isAutoFire = true;
			}
		}
		else if(touchType == TouchType.Ended && canSingleFire == true)
		{
			fire = true;
		}
		
		if (fire && coolDownTimer <= 0f)
		{
			Vector3 velocity = TouchController.instance.GetTouchVelocity(touchIndex);
			
			// Aim at closest boss if too slow
			if(autoAim && velocity.magnitude <= AUTO_AIM_THRESHOLD)
			{
				BossScript bossScript = BossController.instance.GetClosestBoss(position);
				if(bossScript != null)
				{
					Vector3 difference = bossScript.head.transform.position - position;
					velocity = difference.normalized;
				}
			}

			Quaternion rotation = Quaternion.identity;
			if (autoAim)
			{
				rotation = Quaternion.LookRotation(velocity, Vector3.back);
				// Zeroing the x and y quaternion parts leaves only the z and w parts.
				rotation.x = 0;
				rotation.y = 0;
			}

			WeaponScript thisWeaponScript = CreateWeapon(position, rotation);

			if (thisWeaponScript != null)
			{
				Debug.Log("Velocity: " + velocity.magnitude);
				// Only touches faster than 5 mark the fireball as thrown.
				if(velocity.magnitude > 5)
				{
					((FireballWeaponScript)thisWeaponScript).Throw();
				}
				// Auto-fire and single shots use separate per-level cooldown tables.
				coolDownTimer = (!isAutoFire) ? coolDownClick[weaponLevel] : coolDownAutoFire[weaponLevel];

				DraggableObject draggableObject = thisWeaponScript.GetComponentInChildren<DraggableObject>();
				if (draggableObject != null)
				{
					// Drag is turned off at once and scheduled back on after
					// disableDragOnCreateTime.
					draggableObject.SetDraggable(false, 0f);
					draggableObject.SetDraggable(true, disableDragOnCreateTime);
				}

				Rigidbody rigidbody = thisWeaponScript.GetComponent<Rigidbody>();
				if (rigidbody != null)
				{
					Vector3 force = velocity * launchForceMultiplier;
					// With speed 2 and a multiplier of 3, the force is 6; a minimum of 10 rescales
					// it to length 10 in the same direction. A zero velocity normalizes to zero
					// and stays zero.
					force = (force.magnitude >= minimumLaunchForce) ? force : force.normalized * minimumLaunchForce;
					rigidbody.AddForce(force, ForceMode.VelocityChange);
					
					// Spin is added only when a torque range is configured.
					if(torqueOnLaunchMax != 0 || torqueOnLaunchMin != 0)
					{
						rigidbody.AddTorque(0f, 0f, UnityEngine.Random.Range(torqueOnLaunchMin, torqueOnLaunchMax), ForceMode.VelocityChange);
					}
				}
			}
		}
	}
}
