/// <summary>
/// Values run from 0 with no gaps, since a body part keeps one wound object per value. Names are
/// sprite name parts.
/// </summary>
public enum WoundID
{
	None,
	Bruise,
	Cut,
	Burn,
	Bandage,
	Freeze,
	Swollen,
	NoWound
}
