/*
 * Component on the loaded map instance. On Start it shifts the map on iPad, asks MapController for
 * the custom boss and hides the loading screen that MapController may have shown. It then starts a
 * loop that drops a talk bubble on a random registered boss. MapController registers each boss it
 * creates through AddBossToList, and AddSelector toggles the custom stage popup for the three
 * buildings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapScript : MonoBehaviour
{
	public MapID mapID;
	public MapBossPositionScript customizableBossPosition;
	public MapBuildingScript mapBuilding1;
	public MapBuildingScript mapBuilding2;
	public MapBuildingScript mapBuilding3;

	List<MapBossScript> mapBossList = new List<MapBossScript> ();

	MapCustomSelectorScript customStageSelector;

	void Start ()
	{
		if (GameModel.IsIPad ()) {
			this.transform.localPosition = new Vector3 (transform.localPosition.x, 100.17f, transform.localPosition.z);
			HUD.instance.SetMenuButtonHidden (true, 0f);
		}

		CreateCustomBoss ();

		GameController.instance.BossTrophyUpdatedDelegate += BossTrophyUpdatedHandler;
		HUD.instance.HideLoadingScreen (null);
		StartCoroutine (RandomBossText ());
	}

	void CreateCustomBoss ()
	{
		if (customizableBossPosition != null) {
			MapBossScript newBoss = MapController.instance.CreateMapBoss (BossID.Custom, StageID.None, customizableBossPosition);
			if (newBoss != null) {
				// An index of -1 and an index of 0 both give custom boss 1; any other index gives
				// index plus one.
				int customIdx = BossesPanel.instance.currentCustomBossIndex;
				if (customIdx == -1) {
					newBoss.SetUpCustomBossLWF (1);
				} else {
					newBoss.SetUpCustomBossLWF (customIdx + 1);
				}
			}
		}
	}

	public void AddBossToList (MapBossScript newMapBoss)
	{
		if (newMapBoss != null) {
			mapBossList.Add (newMapBoss);
		}
	}

	IEnumerator RandomBossText ()
	{
		// The integer Random.Range excludes its maximum, so the first bubble comes after 5 to 14
		// seconds and later ones every 30 to 44 seconds while the map exists.
		yield return new WaitForSeconds (Random.Range (5, 15));
		AddRandomBossText ();
		while (true) {
			yield return new WaitForSeconds (Random.Range (30, 45));
			AddRandomBossText ();
		}
	}

	void AddRandomBossText ()
	{
		int listCount = mapBossList.Count;
		if (listCount > 0) {
			int rollValue = Random.Range (0, listCount);
			GameObject bubbleParent = mapBossList [rollValue].gameObject;
			MapController.instance.CreateMapBossBubble (bubbleParent, "Fight Me!");
		}
	}

	public void AddSelector (GameObject sender)
	{
		// A second call destroys the open popup. Once the destroy completes, Unity's null check
		// treats the field as null, so the next call opens a fresh popup.
		if (customStageSelector != null) {
			Destroy (customStageSelector.gameObject);
		} else {
			customStageSelector = MapController.instance.CreateCustomStageSelector ();
			if (customStageSelector != null) {
				customStageSelector.gameObject.transform.parent = sender.transform;
				customStageSelector.InitializeButtons (mapBuilding1.buildingStage, mapBuilding2.buildingStage, mapBuilding3.buildingStage);
			}
		}
	}

	void BossTrophyUpdatedHandler (int numTrophies, int increment)
	{
	}
}
