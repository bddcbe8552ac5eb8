/// <summary>
/// Fairy bonuses, in the FairyInfo sheet's order.
/// </summary>
public enum FairyBonusID
{
	Coins,
	Diamonds,
	DiamondsPlus,
	Hearts,
	PirateShip,
	IncreaseDamage,
	DecreaseCooldown,
	DecreaseReviveTime,
	CoinBossHit,
	IncreaseDamageCategory
}
