/*
 * Declares a weapon manager that adds nothing to WeaponManager.
 */
using UnityEngine;

public class GiantBuddhaWeaponManager : WeaponManager {

}
