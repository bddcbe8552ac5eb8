/// <summary>
/// Values run from 0 with no gaps (the drop table has one slot per name, indexed by value): None,
/// the badge, the map parts from Hedge (one per map, ten maps), then the common parts from Gold;
/// the inventory shows parts 1 to 25.
/// </summary>
public enum WeaponPartID
{
	None,
	JoeBadge,
	Hedge,
	MapPart2,
	MapPart3,
	MapPart4,
	MapPart5,
	MapPart6,
	MapPart7,
	MapPart8,
	MapPart9,
	MapPart10,
	Gold,
	Wood,
	CommonPart3,
	CommonPart4,
	CommonPart5,
	CommonPart6,
	CommonPart7,
	CommonPart8,
	CommonPart9,
	CommonPart10,
	CommonPart11,
	CommonPart12,
	CommonPart13,
	CommonPart14
}
