/*
 * Weapon manager that adds nothing to the inherited WeaponManager behaviour.
 */
using UnityEngine;

public class AutoTurretWeaponManagerScript : WeaponManager
{
}
