/// <summary>
/// Unlock rules, in the order BossInfo.SetUpBossState tests them.
/// </summary>
public enum BossUnlockRequirement
{
	None,
	Weapon,
	WeaponCount,
	WeaponCategoryCount,
	Level,
	BossTrophy
}
