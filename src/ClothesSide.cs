/// <summary>
/// Side name that fills a cloth layout key: Front for shirts, Left or Right otherwise.
/// </summary>
public enum ClothesSide
{
	Front,
	Left,
	Right
}
