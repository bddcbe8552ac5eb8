/// <summary>
/// Narrator message kinds; names are sheet values.
/// </summary>
public enum NarratorMessageType
{
	Hint,
	WeaponSelect
}
