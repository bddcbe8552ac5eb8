/*
 * Keeps one touch-held weapon, creating it off screen at Start or at the first touch, and passes
 * touch began, moved and ended on to its show, move and hide methods. Destroying the manager also
 * destroys that weapon.
 */
using UnityEngine;

public class TouchHoldWeaponManager : WeaponManager
{
    protected TouchHoldWeaponScript weapon;

    protected override void Awake()
    {
        base.Awake();
    }

    protected void Start()
    {
        if(weapon == null)
        {
            // The as cast yields null if the created weapon is not a TouchHoldWeaponScript, which
            // is why every touch branch checks for null.
            weapon = CreateWeapon(GameConstants.POS_OFF_SCREEN, Quaternion.identity) as TouchHoldWeaponScript;
        }
    }

    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
        if(touchType == TouchType.Began)
        {
            if(weapon == null)
            {
                weapon = CreateWeapon(position, Quaternion.identity) as TouchHoldWeaponScript;
            }

            if(weapon != null)
            {
                weapon.ShowWeapon(position);
            }
        }
        else if(touchType == TouchType.Moved)
        {
            if(weapon != null)
            {
                weapon.MoveWeapon(position);
            }
        }
        else if(touchType == TouchType.Ended)
        {
            if(weapon != null)
            {
                weapon.HideWeapon();
            }
        }
    }

    protected override void TryAndDestroyManager()
    {
        if(weapon != null)
        {
            Destroy(weapon.gameObject);
        }

        Destroy(gameObject);
    }
}
