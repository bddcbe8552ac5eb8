/*
 * Weapon type for thrown stage items, adding nothing to WeaponScript.
 */
using UnityEngine;

public class Stage1ThrownWeapon : WeaponScript
{

}
