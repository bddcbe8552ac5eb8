/*
 * Weapon manager whose TouchAction ignores all touch input.
 */
using UnityEngine;

public class StickersManagerScript : WeaponManager {
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {
	}
}
