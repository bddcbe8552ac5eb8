/// <summary>
/// State of a custom boss list item; None is the initial value.
/// </summary>
public enum CustomBossState
{
	None,
	Unlocked,
	Locked,
	Hidden
}
