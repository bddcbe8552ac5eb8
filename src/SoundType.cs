/*
 * Sound channel groups: Master 0, Sounds 1, Player 2, Weapon 3.
 */
using UnityEngine;

public enum SoundType 
{
	Master,
	Sounds,
	Player,
	Weapon
}
