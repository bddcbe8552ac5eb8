/// <summary>
/// Boss text kinds, in the BossText sheet's order.
/// </summary>
public enum BossTextID
{
	StartUpComment,
	Fart,
	MadComment,
	DeadComment,
	WakeUp,
	Revived,
	NotDead,
	NoMoreRevive,
	Intro,
	Stage,
	Weapon
}
