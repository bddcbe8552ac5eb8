/*
 * Gun manager that passes every touch straight to the base gun handling.
 */
using UnityEngine;

public class DiscBlasterWeaponManager : GunWeaponManager
{
    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
		base.TouchAction(touchedObject, touchIndex, touchType, position);
    }
}
