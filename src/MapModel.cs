/*
 * Keeps the table of MapInfo entries, read from the "MapInfo" info document, and answers lookups
 * and locked and unlocked counts. Saving stores only the IDs of viewed maps; loading builds the
 * table if needed and marks those maps as viewed again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapModel : Singleton<MapModel>, ISavable
{
	Dictionary<MapID, MapInfo> allMapInfo = new Dictionary<MapID, MapInfo> (Comparers.MapIDComparer);

	public bool isMapSelectorShowing;

	public int TotalMapsCount {
		get { 
			return allMapInfo.Count;
		}
	}

	public int UnlockedMapsCount {
		get {
			int unlocked = 0;
			foreach (var mapPair in allMapInfo) {
				if (!mapPair.Value.isLocked)
					unlocked++;
			}
			return unlocked;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		// LoadSaveDict may run first and fill the table, so it is built here only when empty.
		if (allMapInfo.Count == 0)
			LoadMapInfo ();
	}

	void LoadMapInfo ()
	{
		allMapInfo = new Dictionary<MapID, MapInfo> (Comparers.MapIDComparer);
		var infoDoc = InfoDocs.GetInfoDoc ("MapInfo");
		foreach (var row in infoDoc) {
			MapID mapID;
			// Rows with an unreadable ID or trophy count are logged and skipped, leaving no entry
			// for them.
			if (!row.TryGetCell ("MapID", out mapID, true)) {
				Debug.LogError ("MapID parsing failed at " + row.GetCell<string> ("MapID"));
				continue;
			}
			int badgesRequired;
			if (!row.TryGetCell ("BadgesRequired", out badgesRequired, true)) {
				Debug.LogError ("BadgesRequired parsing failed at " + mapID);
				continue;
			}
			var mapInfo = new MapInfo (mapID, badgesRequired);
			// A repeated MapID makes Dictionary.Add throw.
			allMapInfo.Add (mapID, mapInfo);
		}
	}

	public MapInfo GetMapInfo (MapID mapID)
	{
		// Unknown IDs return null instead of throwing, which lets LoadSaveDict skip saved IDs that
		// are no longer in the table.
		if (!allMapInfo.ContainsKey (mapID)) {
			return null;
		}
		return allMapInfo [mapID];
	}

	#region Savable

	public SaveDict GetSaveDict ()
	{
		var saveDict = new SaveDict ();
		List<MapID> viewedMaps = new List<MapID> ();
		foreach (var mapInfoPair in allMapInfo) {
			if (mapInfoPair.Value != null && mapInfoPair.Value.hasBeenViewed) {
				viewedMaps.Add (mapInfoPair.Key);
			}
		}
		saveDict.Add ("viewedMaps", viewedMaps);
		return saveDict;
	}

	public void LoadSaveDict (SaveDict saveDict)
	{
		if (allMapInfo.Count == 0)
			LoadMapInfo ();
		var viewedMaps = saveDict.GetValueOrEmpty<List<MapID>> ("viewedMaps");
		foreach (MapID id in viewedMaps) {
			var mapInfo = GetMapInfo (id);
			if (mapInfo != null) {
				mapInfo.SetViewed ();
			}
		}
	}

	#endregion Savable
}
