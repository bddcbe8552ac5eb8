/*
 * Weapon unlock state; Locked is -1, so the default value is Unlocked (0).
 */
using UnityEngine;

public enum WeaponLevel
{
    Locked = -1,
    Unlocked = 0,
    Upgraded = 1
}
