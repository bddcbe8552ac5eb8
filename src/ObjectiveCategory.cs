/*
 * Enumerates objective kinds; members take implicit values from BossKill at 0 through Level at 16.
 */
using UnityEngine;

public enum ObjectiveCategory
{
	BossKill,
	WeaponKill,
	WeaponCategoryKill,
	CrownKill,
    MultiplierYouJoin,
    MultiplierTheyJoin,
    BirdSpin,
    BirdSecondSpin,
    Money,
    BossWakeUp,
    Stage,
    Weapon,
    WeaponCustomization,
    BossCustomization,
    WeaponUpgrade,
    Map,
    Level
}
