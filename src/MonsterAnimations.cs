/// <summary>
/// LWF labels of a monster, parsed by name; None is the fallback.
/// </summary>
public enum MonsterAnimations
{
	None,
	Idle1
}
