/*
 * Wall sides; None is -1, so Left takes 0 and is the default value, not None.
 */
using UnityEngine;

public enum WallID
{
	None = -1,
	
	Left,
	Right,
	Top,
	Bottom
}
