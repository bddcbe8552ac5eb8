/*
 * Adds a scope camera to the gun weapon manager. Selecting the weapon detaches the camera from its
 * parent. Each touch moves the camera to 15 units behind the touch point, clamped to a fixed
 * rectangle, and matches it to this object's rotation. Destroying the manager also destroys the
 * detached camera.
 */
using UnityEngine;


//Weapon manager to override behaviour for Sniper Rifle weapon
public class SniperRifleWeaponManager : FPSGunWeaponManager
{
    public Camera scopeCamera;

    public override void SelectWeapon()
    {
        base.SelectWeapon();
        if (scopeCamera != null)
            scopeCamera.transform.parent = null;
    }

    protected override void OnDestroy()
    {
        if (scopeCamera != null)
            Destroy(scopeCamera.gameObject);
        base.OnDestroy();
    }

    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition)
    {
        base.TouchAction(touchedObject, touchIndex, touchType, touchPosition);

        if (scopeCamera != null)
        {
            // Clamps x to [-7.8, 7.8] and y to [-3.6, 3.6]; a touch at (9, -5) places the scope at
            // (7.8, -3.6).
            if (touchPosition.x < -7.8f)
            {
                touchPosition.x = -7.8f;
            }
            if (touchPosition.x > 7.8f)
            {
                touchPosition.x = 7.8f;
            }
            if (touchPosition.y < -3.6f)
            {
                touchPosition.y = -3.6f;
            }
            if (touchPosition.y > 3.6f)
            {
                touchPosition.y = 3.6f;
            }


            // Vector3.back points along negative z, so the camera is placed 15 units toward
            // negative z from the clamped touch point.
            scopeCamera.transform.position = (touchPosition) + 15 * Vector3.back;
            scopeCamera.transform.rotation = this.transform.rotation;
        }

    }
}
