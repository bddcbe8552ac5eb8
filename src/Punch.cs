/*
 * Two-valued side selector: LEFT is 0 and so the default, RIGHT is 1.
 */
using UnityEngine;

public enum Punch
{
	LEFT,
	RIGHT
}
