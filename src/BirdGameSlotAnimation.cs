/// <summary>
/// LWF labels of a bird game slot cover.
/// </summary>
public enum BirdGameSlotAnimation
{
	Idle,
	Dizzy,
	Enter,
	Shrink,
	Explode,
	Explode2
}
