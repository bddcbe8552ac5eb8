/// <summary>
/// Reward kinds of a boss, in the BossInfo sheet's order.
/// </summary>
public enum BossRewardType
{
	None,
	WeaponPart,
	Coins,
	Diamonds,
	Hearts,
	BossTrophy
}
