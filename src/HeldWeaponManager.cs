using UnityEngine;

/// <summary>
/// Keeps a single held weapon and routes every touch to it.
/// </summary>
public class HeldWeaponManager : WeaponManager {

	protected HeldWeaponScript heldWeapon;

	public override void SelectWeapon(){
		base.SelectWeapon();
		// Created off screen so it only shows once a touch places it.
		if(heldWeapon == null) heldWeapon = CreateWeapon(GameConstants.POS_OFF_SCREEN, Quaternion.identity) as HeldWeaponScript;
	}

	protected override void OnDestroy(){
		base.OnDestroy();
		if(heldWeapon != null) heldWeapon.DestroyWeapon();
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position){
		//Here we make sure that there is a heldweapon when the player starts to drag
		if(heldWeapon == null){
			// Recreated on any touch if it was destroyed after selection.
			heldWeapon = CreateWeapon(GameConstants.POS_OFF_SCREEN, Quaternion.identity) as HeldWeaponScript;
		}
		heldWeapon.TouchAction(touchedObject, touchIndex, touchType, position);
	}
}
