/// <summary>
/// Values run from 0 with no gaps (the drop table has one slot per name, indexed by value): None,
/// the badge, the map parts from Hedge, then the common parts from Gold.
/// </summary>
public enum WeaponPartID
{
	None,
	JoeBadge,
	Hedge,
	Gold,
	Wood
}
