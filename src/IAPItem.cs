/// <summary>
/// Store items. Values run from 0 with no gaps (IAPModel loops over 0 to the name count); names are
/// product id suffixes.
/// </summary>
public enum IAPItem
{
	diamonds1,
	diamonds2,
	diamonds3,
	diamonds4,
	diamonds5,
	diamonds6,
	special1
}
