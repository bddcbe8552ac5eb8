/*
 * Fires arrows that fall from above the touch point. A tap fires one arrow plus a delayed volley,
 * while dragging fires single arrows on the auto-fire cooldown. Each arrow is pushed downward with
 * a small random tilt, and the push is raised to a minimum strength.
 */
using UnityEngine;
using System.Collections;

public class ArrowStormManager : WeaponManager
{

    public int[] clickArrows;

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		bool fireArrows = false;
		bool autoFire = false;
		// A new touch restarts the auto-fire delay, so dragging fires only after autoFireTimer has
		// run down from coolDownInitialAutoFire.
		if (touchType == TouchType.Began) {
			autoFireTimer = coolDownInitialAutoFire;
		} else if (touchType == TouchType.Moved) {
				if (canAutoFire) {
					if (autoFireTimer <= 0) {
						fireArrows = true;
						autoFire = true;
				}			
			}
		} else if (touchType == TouchType.Ended) {
			if (canSingleFire) {
				fireArrows = true;
			}
		}
		if (fireArrows) {
			if (coolDownTimer <= 0) {
				coolDownTimer = autoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
				Vector3 launchVector = Vector3.down;
				launchVector.x += Random.Range(-0.1f, 0.1f);
				Quaternion rotation = Quaternion.identity;
				Vector3 newPosition = position;
				newPosition.y = 10;
				newPosition.x += Random.Range(-1f, 1f);
				WeaponScript weapon = CreateWeapon(newPosition, rotation);
				if (weapon != null)
				{
					Rigidbody arrowRigidbody = weapon.GetComponent<Rigidbody>();
					if (arrowRigidbody != null)
					{
						Vector3 force = launchVector * launchForceMultiplier;
						// Weak pushes are scaled up to minimumLaunchForce in the same direction.
						// For example, multiplier 5 gives a push of about 5, which becomes 8 if
						// the minimum is 8.
						force = (force.magnitude < minimumLaunchForce) ? force.normalized * minimumLaunchForce : force;
						arrowRigidbody.AddForce(force, ForceMode.VelocityChange);
					}
				}
				
				if(!autoFire)
				{				
					// Only taps start the extra volley. It is started by name so that the touch
					// position can be passed in.
					StartCoroutine("FireMoreArrows", position);
				}
            }
        }
	}
	
	IEnumerator FireMoreArrows(Vector3 position)
	{
		// Fires clickArrows[weaponLevel] more arrows, one every half second, with wider tilt than
		// the first arrow. These arrows do not check coolDownTimer; for example, 3 extra arrows
		// fall at 0.5, 1.0 and 1.5 seconds.
		for (int i=0; i<clickArrows[weaponLevel]; i++)
		{
			yield return new WaitForSeconds(0.5f);	
			Vector3 launchVector = Vector3.down;
			launchVector.x += Random.Range(-0.3f, 0.3f);
			Quaternion rotation = Quaternion.identity;
			Vector3 newPosition = position;
			newPosition.y = 10;
			newPosition.x += Random.Range(-1f, 1f);
			WeaponScript weapon = CreateWeapon(newPosition, rotation);
			if (weapon != null)
			{
				Rigidbody arrowRigidbody = weapon.GetComponent<Rigidbody>();
				if (arrowRigidbody != null)
				{
					Vector3 force = launchVector * launchForceMultiplier;
					force = (force.magnitude < minimumLaunchForce) ? force.normalized * minimumLaunchForce : force;
					arrowRigidbody.AddForce(force, ForceMode.VelocityChange);
				}
			}	
		}
	}
}
