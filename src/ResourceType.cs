/// <summary>
/// Resource kinds numbered Coin 0 through USD 3, so Coin is the default value.
/// </summary>
public enum ResourceType
{
	Coin,
	Diamond,
	Heart,
	USD
}
