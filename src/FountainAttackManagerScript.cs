/*
 * On a touch start with the cooldown run out, arms the auto-fire timer and spawns a weapon two
 * units above the stage's bottom wall at the touch's x.
 */
using UnityEngine;

public class FountainAttackManagerScript : WeaponManager
{

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		if (touchType == TouchType.Began)
		{
			if (coolDownTimer <= 0)
			{
				autoFireTimer = coolDownInitialAutoFire;
				WeaponScript newWeapon = null;
				// The wall's x is added too. With the wall at (1, -5, 0) and a touch at x 3, the
				// spawn point is (4, -3, 0).
				newWeapon = CreateWeapon(Vector3.right * position.x + Singleton<StageController>.instance.currentStage.bottomWallGO.transform.position + Vector3.up * 2, Quaternion.identity);
			}
		}
	}
}
