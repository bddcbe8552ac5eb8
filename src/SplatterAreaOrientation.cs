/*
 * Surfaces a splatter area can face; Floor is 0 and the default.
 */
using UnityEngine;

public enum SplatterAreaOrientation
{
	Floor,
	Ceiling,
	LeftWall,
	RightWall,
	BackWall
}
