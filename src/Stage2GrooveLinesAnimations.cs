/*
 * Active and idle animation states for the main and icon groove-line parts.
 */
using UnityEngine;

public enum Stage2GrooveLinesAnimations
{
	MainActive,
	MainIdle,
	IconsActive,
	IconsIdle
}
