/*
 * Spawns a poop monkey on each touch start at a random top or side position. It then sets the
 * click cooldown for the current level and re-enables dragging only after the creation delay.
 */
using UnityEngine;

public class PoopMonkeyWeaponManagerScript : WeaponManager {
	
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {
		if (touchType == TouchType.Began) {
			//Create monkey weapon
			bool isOnTop = Random.value > 0.5f;
			WeaponScript weaponScript = CreateWeapon(PoopMonkeyWeaponScript.GetSpawnPosition(isOnTop), Quaternion.identity);
			if (weaponScript != null) {
				PoopMonkeyWeaponScript poopMonkeyScript = (PoopMonkeyWeaponScript)weaponScript;
				poopMonkeyScript.InitPosition(isOnTop);
	
				coolDownTimer = coolDownClick[weaponLevel];

				// Make draggable if the weapon is a draggable weapon
				DraggableObject draggableObject = weaponScript.GetComponentInChildren<DraggableObject>();
				if (draggableObject != null) {
					draggableObject.SetDraggable(false);
					draggableObject.SetDraggable(true, disableDragOnCreateTime);
				}
			}
		}
	}
}
