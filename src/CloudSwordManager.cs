/*
 * Drops a cloud sword when a touch ends. It appears at the touch's x and z at height 10, turned
 * 180° about z, with dragging switched off, and is pushed straight down with launchForceMultiplier
 * as a velocity change. Its stick part turns dragging back on once it lands.
 */
using UnityEngine;

public class CloudSwordManager : WeaponManager {

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		bool spawn = false;

		switch (touchType){
		case TouchType.Began:
			break;
		case TouchType.Moved:
			break;

		case TouchType.Ended:
			spawn = true;
		break;
		}

		if (spawn){
			Vector3 rotation = new Vector3(0, 0, 180f);
			Quaternion weaponRotation= Quaternion.identity;
			weaponRotation.eulerAngles=rotation;

			Vector3 v = position;
			v.y = 10f;
			WeaponScript weapon = CreateWeapon(v, weaponRotation);
			if (weapon == null)
				return;
			DraggableObject draggable = weapon.GetComponentInChildren<DraggableObject>();
			if (draggable != null) draggable.SetDraggable(false);
			Rigidbody rb = weapon.GetComponent<Rigidbody>();
			if (rb != null){
				Vector3 f = Vector3.down*launchForceMultiplier;
				rb.AddForce(f, ForceMode.VelocityChange);
			}
		}

	}
}
