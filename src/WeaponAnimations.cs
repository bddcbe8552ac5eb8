/*
 * Weapon animation states; None is 0 and Default is 1.
 */
using UnityEngine;

public enum WeaponAnimations
{
	None,
	
	Default
}
