/*
 * Holds one map's ID and trophy requirement, derives its lock state from the player's current
 * trophies, and records whether the map was viewed.
 */
using UnityEngine;

public class MapInfo
{	
	public MapInfo (MapID mapID, int badgesRequired)
	{
		this.mapID = mapID; 
		this.badgesRequired = badgesRequired;
	}

	public MapID mapID { get; private set; }

	public int badgesRequired { get; private set; }

	public bool isLocked {
		get {
			return (int)PlayerModel.instance.bossTrophies < badgesRequired;
		}
	}

	public bool hasBeenViewed;

	public void SetViewed ()
	{
		hasBeenViewed = true;
	}
}
