/// <summary>
/// Cloth kinds; names are texture folder names.
/// </summary>
public enum ClothesType
{
	Shirt,
	Pants,
	Sleeve
}
