/*
 * Fires a spread of several weapons per touch instead of one. A touch that ends fires if single
 * fire is allowed, and dragging fires repeatedly once the autofire timer has run down. Each shot
 * spawns the level's count of weapons, spaced along the aim rotation's up axis, and launches each
 * one with the touch velocity. When auto-aim is on, slow touches are redirected toward the closest
 * boss's head.
 */
using UnityEngine;


//Weapon manager to override behaviour for spawning multiple weapons on a touch
public class SpawnMultiWeaponManager : WeaponManager
{
    public int[] countToSpawn = { 3, 3 };
    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
       
		bool doFire = false;
		bool firedViaAutoFire = false;

		if (touchType == TouchType.Began)
		{
			// A touch beginning only arms the autofire delay and never fires.
			autoFireTimer = coolDownInitialAutoFire;
		}
		else if (touchType == TouchType.Moved)
		{
			if (canAutoFire && autoFireTimer <= 0)
			{
				doFire = true;
				firedViaAutoFire = true;
			}
			
		}
        else if (touchType == TouchType.Ended)
        {
            if (canSingleFire)
            {
                doFire = true;
            }
        }

		if (doFire && coolDownTimer <= 0)
		{
			Vector3 velocity = Singleton<TouchController>.instance.GetTouchVelocity(touchIndex);

			// Slow or still touches are aimed at the closest boss's head with a unit-length
			// velocity, while fast swipes keep their own direction.
			if (autoAim && velocity.magnitude <= AUTO_AIM_THRESHOLD)
			{
				BossScript boss = Singleton<BossController>.instance.GetClosestBoss(position);

				if (boss != null)
				{
					Vector3 aim = boss.head.transform.position - position;

					velocity = aim.normalized;
				}

			}

			Quaternion rotation = Quaternion.identity;

			if (autoAim)
			{
				// The rotation comes from the velocity only when autoAim is on; otherwise weapons
				// spawn unrotated and the offsets run along world up.
				rotation = Quaternion.LookRotation(velocity, Vector3.back);

				rotation.x = 0;
				rotation.y = 0;

			}

			for (int i = 0; i < countToSpawn[weaponLevel]; i++)
			{
				// For 3 weapons, i - 1.5 gives -1.5, -0.5 and 0.5, so with 0.5 units of spacing
				// the weapons sit at -0.75, -0.25 and 0.25 along the rotated up axis.
				float offsetOfIndex = i - ((float)countToSpawn[weaponLevel] / 2f);
				
				WeaponScript weapon = CreateWeapon(position + offsetOfIndex * 0.5f * (rotation * Vector3.up), rotation);
				
				if (weapon != null)
				{
					// Each weapon created resets the cooldown from the autofire or click table for
					// the current level.
					coolDownTimer = firedViaAutoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];

					//Disable dragging on just created weapon game objects
					DraggableObject draggable = weapon.GetComponentInChildren<DraggableObject>();
					
					if(draggable != null)
					{
						// Dragging is turned off at once and re-enabled after
						// disableDragOnCreateTime.
						draggable.SetDraggable(false, 0);
						draggable.SetDraggable(true, disableDragOnCreateTime);
					}
					
					Rigidbody rigidBody = weapon.GetComponent<Rigidbody>();
					
					if (rigidBody != null)
					{
						Vector3 launchForce = velocity * launchForceMultiplier;

						// A launch below minimumLaunchForce is raised to it in the same direction;
						// a zero velocity normalises to zero and stays zero.
						launchForce = launchForce.magnitude < minimumLaunchForce ? launchForce.normalized * minimumLaunchForce : launchForce;
						rigidBody.AddForce(launchForce, ForceMode.VelocityChange);
					}
				}
			}
		}
    }
}
