/// <summary>
/// How a customization is unlocked; names are sheet values.
/// </summary>
public enum CustomizationUnlockType
{
	None,
	Free,
	Coin,
	Diamond,
	Trophy
}
