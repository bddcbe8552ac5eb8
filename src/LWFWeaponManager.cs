/*
 * Keeps one LWF-animated weapon, which is created off screen on first selection and reused
 * afterwards; every touch is passed to it, and it is destroyed along with the manager.
 */
using UnityEngine;

public class LWFWeaponManager : WeaponManager
{
	protected LWFWeaponScript lwfWeapon;

	public override void SelectWeapon()
	{
		base.SelectWeapon();
		if (lwfWeapon == null)
		{
			lwfWeapon = CreateWeapon(GameConstants.POS_OFF_SCREEN, Quaternion.identity) as LWFWeaponScript;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (lwfWeapon != null)
		{
			lwfWeapon.DestroyWeapon();
		}
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		if (lwfWeapon != null)
		{
			lwfWeapon.TouchAction(touchedObject, touchIndex, touchType, position);
		}
	}
}
