/// <summary>
/// Fixes the DroppedCoin range overrides to x from 15 to 25 and y at exactly 0.
/// </summary>
public class TapTitanDroppedCoin : DroppedCoin
{
	protected override float minX
	{
		get
		{
			return 15f;
		}
	}

	protected override float maxX
	{
		get
		{
			return 25f;
		}
	}

	protected override float minY
	{
		get
		{
			return 0f;
		}
	}

	protected override float maxY
	{
		get
		{
			return 0f;
		}
	}
}
