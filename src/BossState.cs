/// <summary>
/// None is 0, the state of a looks-only BossInfo; Unset is re-evaluated on the map.
/// </summary>
public enum BossState
{
	None,
	Unset,
	Locked,
	Unlocked,
	Defeated
}
