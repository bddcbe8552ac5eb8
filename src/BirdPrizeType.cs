/// <summary>
/// Prize types are numbered from 1 (BirdGame.SetupPrizes casts 1 to 9), one of each per round.
/// </summary>
public enum BirdPrizeType
{
	JoeBadge = 1,
	MapPart,
	CommonPart,
	Coin1,
	Coin2,
	Diamond1,
	Diamond2,
	Heart1,
	Heart2
}
