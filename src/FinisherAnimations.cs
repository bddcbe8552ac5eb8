/// <summary>
/// Finisher LWF labels. Scene n is n (1 to 10) and its loop n + 10; values up to 10 are play-once
/// scenes, so Mash sits above the loops. Scene and loop names are the labels the stage 30 finisher
/// plays.
/// </summary>
public enum FinisherAnimations
{
	None = 0,
	Scene01 = 1,
	Scene02 = 2,
	Scene03 = 3,
	Wait01 = 11,
	Wait03 = 13,
	Mash = 21
}
