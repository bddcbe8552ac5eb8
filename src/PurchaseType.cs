/*
 * Purchase kinds numbered from Coin 0; Unknown is 10, and Blood, declared after it, is 11.
 */
using UnityEngine;

public enum PurchaseType
{
	Coin,
	WeaponPart,
	WeaponCustomizaion,
	WeaponAssemblySpeedup,
	Customization,
	CoinWeapon,
	SpeedUp,
	Bank,
	SkipObjective,
    BirdGame,
    Unknown,
	Blood
}
