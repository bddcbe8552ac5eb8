/*
 * Weapon groupings from Gun 0 through Office 5; Gun is the default value.
 */
using UnityEngine;

public enum WeaponCategory
{
	Gun,
	Explosive,
	Melee,
    Animal,
    Magic,
    Office
}
