/*
 * Four customization slots, Category0 to Category3, valued 0 to 3.
 */
using UnityEngine;

public enum WeaponCustomizationCategory
{
	Category0,
	Category1,
	Category2,
	Category3,
}
