/// <summary>
/// State of one bird game slot.
/// </summary>
public enum BirdGameSlotState
{
	Empty,
	Covered,
	Revealed,
	Claimed
}
