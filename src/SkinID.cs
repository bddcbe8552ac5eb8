/// <summary>
/// Skin choices with None at 0, then White 1 through Purple 8.
/// </summary>
public enum SkinID
{
	None,
	White,
	Dark,
	Yellow,
	Frankenstein,
	Tan,
	Robot,
	Pale,
	Purple
}
