/*
 * Four volume steps, Mute 0 to High 3, so integer comparison orders them by loudness.
 */
using UnityEngine;

public enum SoundLevel 
{
	Mute,
	Low,
	Medium,
	High
}
