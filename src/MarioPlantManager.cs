/*
 * On touch end, spawns a plant at the touched x with its y moved to the current stage's bottom
 * wall; began and moved touches do nothing.
 */
using UnityEngine;

public class MarioPlantManager : WeaponManager {

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {

		switch(touchType) {

		case TouchType.Began:
			break;

		case TouchType.Moved: 
			break;

		case TouchType.Ended:
			Quaternion rot = Quaternion.identity;

			Vector3 pos = position;
			pos.y = Singleton<StageController>.instance.currentStage.bottomWallGO.transform.position.y;

			CreateWeapon(pos, rot);
			break;
		}
	}

}
