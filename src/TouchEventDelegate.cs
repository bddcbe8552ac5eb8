/*
 * Defines touch phases and a callback carrying the touch index, phase and position.
 */
using UnityEngine;

public enum TouchType
{
	Began,
	Moved,
	Ended
}

public delegate void TouchEventDelegate(int touchIndex, TouchType touchType, Vector3 position);
