/*
 * Drops a thwomp at the touched x from a fixed height of 7. It fires once when a touch ends, and
 * repeatedly while the touch moves once the initial auto-fire delay has run out; both are gated by
 * coolDownTimer.
 */
using UnityEngine;

public class ThwompManager : WeaponManager
{
    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
        bool shoot = false;
        bool isAutoFire = false;
        if (touchType == TouchType.Began)
        {
            // A new touch arms the auto-fire delay. Neither timer is decreased in this method.
            autoFireTimer = coolDownInitialAutoFire;
        }
        else if (touchType == TouchType.Moved)
        {
            if (canAutoFire)
            {
                if (autoFireTimer <= 0)
                {
                    shoot = true;
                    isAutoFire = true;
                }
            }
        }
        else if (touchType == TouchType.Ended)
        {
            if (canSingleFire)
            {
                shoot = true;
            }
        }

        if (shoot)
        {
            if (coolDownTimer <= 0)
            {
                Vector3 weaponPosition = position;
                // Only the touch's x is used; every thwomp starts at y = 7.
                weaponPosition.y = 7;

                Quaternion weaponRotation = Quaternion.identity;
                WeaponScript weaponScript = CreateWeapon(weaponPosition, weaponRotation);

                if (weaponScript != null)
                {
                    // The cooldown is set only when a weapon was actually created, taken from the
                    // per-level auto-fire or click array. autoFireTimer is not reset here.
                    coolDownTimer = isAutoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
                }
            }
        }
    }
}
