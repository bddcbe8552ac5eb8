using UnityEngine;

/// <summary>
/// A dropped coin: collected like any DroppedItem and credited to the player's gold. Subclasses
/// change the pop-out range through minX, maxX, minY and maxY.
/// </summary>
public class DroppedCoin : DroppedItem
{
	/// <summary>
	/// A coin started without a count holds no gold. Stage24's ant uses this for the burst of
	/// animated copies that replace its coin while that coin is being collected.
	/// </summary>
	public void Initialize(Vector3 startingPosition)
	{
		Initialize(startingPosition, 0);
	}
}
