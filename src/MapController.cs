/*
 * Loads, shows and tears down the single active map object, and hands out instances of map-related
 * prefabs. LoadMap chooses between Resources and an asset bundle, optionally going through a
 * download panel or a loading screen. Both routes end in LoadMapFromPrefab, which replaces the
 * current map, rebuilds the map selector and switches the game to the Map state. Leaving that
 * state, reported through GameStateUpdatedHandler, destroys the map and the selector again.
 * Prefabs used by the factory methods are loaded lazily and cached until the map is unloaded, and
 * lastMap is the only value saved.
 */
using UnityEngine;
using System.Collections.Generic;


public class MapController : Singleton<MapController>, ISavable
{
	public MapScript currentMap { get; private set; }
	GameObject bossPrefab, customBossPrefab;
	GameObject mapBossBubblePrefab;
	GameObject mapBuildingButtonBG;
	GameObject customStageSelector;
	MapSelectorScript currentMapSelector;
	/// <summary>
	/// Starts at Map1 and is overwritten by LoadSaveDict and by every map that finishes loading, so
	/// LoadLastMap reopens the most recently shown map.
	/// </summary>
	MapID lastMap = MapID.Map1;
	/// <summary>
	/// Carries the caller's loading-screen choice across the asynchronous bundle load into
	/// LoadMapFromAssetBundle, which reads and resets it.
	/// </summary>
	bool showLoadingScreenOnAssetLoad = false;

	MapBossInfoPanelScript mapBossPanelScript;
	/// <summary>
	/// Boss IDs that have already had their appear effect. UnloadCurrentMap does not clear this
	/// set, so the effect plays once per ID for this controller.
	/// </summary>
	HashSet<BossID> unlockedBossHash = new HashSet<BossID> ();

	protected override void Awake ()
	{
		base.Awake ();

		// Subscribed here so that leaving the Map state unloads the map and the selector.
		GameController.instance.GameStateUpdatedDelegate += GameStateUpdatedHandler;
	}

	public void LoadLastMap (bool showLoadingScreen = false)
	{
		LoadMap (lastMap, showLoadingScreen);
	}

	public void LoadMap (MapID iMap, bool showLoadingScreen = false)
	{
		// Asking for the map already shown does nothing: no reload, no loading screen and no state
		// change.
		if (currentMap != null && currentMap.mapID == iMap) return;
		string bundleID = iMap.ToString ();
		// Bundled maps load asynchronously, and the bundle and the asset share the enum name. For
		// example, an ID named Map2 loads asset Map2 from bundle Map2.
		if (GameModel.useAssetBundles && AssetBundleController.IsBundled (bundleID)) {
			showLoadingScreenOnAssetLoad = showLoadingScreen;
			if (AssetBundleController.isCached (bundleID)) {
				AssetBundleController.instance.LoadAssetFromBundle (bundleID, bundleID, LoadMapFromAssetBundle);
			} else {
				// An uncached bundle has to be downloaded first, so the loading screen is forced
				// on whatever the caller asked for.
				showLoadingScreenOnAssetLoad = true;
				PanelModel.instance.CreateMapDownloadPanel (iMap, delegate (PanelScript panelScript) {
					AssetBundleController.instance.LoadAssetFromBundle (bundleID, bundleID, LoadMapFromAssetBundle);
				}, null);
			}
		} else {
			// Unbundled maps load synchronously from Resources under the enum's name.
			GameObject mapPrefab = Resources.Load ("Prefabs/Maps/" + bundleID) as GameObject;
			if (showLoadingScreen) {
				// The map is built only once the loading screen is up, and MapScript.Start hides
				// the screen when the new map starts.
				HUD.instance.ShowLoadingScreen (delegate() {
					LoadMapFromPrefab (mapPrefab);
				});
			} else {
				LoadMapFromPrefab (mapPrefab);
			}
		}
	}

	void LoadMapFromAssetBundle (object mapPrefab)
	{
		// The flag is reset before the null check, so a failed load does not carry it into the
		// next request.
		bool hideLoadingScreen = showLoadingScreenOnAssetLoad;
		showLoadingScreenOnAssetLoad = false;
		if (mapPrefab == null) {
			Debug.LogError ("map prefab not found");
			return;
		}
		if (hideLoadingScreen) {
			HUD.instance.ShowLoadingScreen (delegate() {
				LoadMapFromPrefab (mapPrefab as GameObject);
			});
		} else {
			LoadMapFromPrefab (mapPrefab as GameObject);
		}
	}

	void LoadMapFromPrefab (GameObject mapPrefab)
	{
		if (mapPrefab == null) {
			Debug.LogError ("map prefab not found");
			return;
		}
		// The old map is destroyed before the new one is instantiated, so only one MapScript is
		// tracked at a time.
		UnloadCurrentMap ();
		Vector3 position;
		Vector3 cachedHUDPos = HUD.instance.hudCamera.transform.position;
		position = new Vector3 (cachedHUDPos.x, HUD.instance.hudCamera.transform.position.y, -10.0f);
		GameObject mapObj = UnityEngine.Object.Instantiate (mapPrefab, position, Quaternion.identity) as GameObject;
		currentMap = mapObj.GetComponent<MapScript> ();
		lastMap = currentMap.mapID;
		LoadMapSelector ();
		// Done last, so GameStateUpdatedHandler sees the Map state with the new currentMap already
		// set and leaves it loaded.
		GameController.instance.ChangeGameState (GameState.Map);
	}

	public void UnloadCurrentMap ()
	{
		if (currentMap == null)
			return;

		// Cached prefab references are dropped, so the factory methods load them again from
		// Resources for the next map.
		bossPrefab = null;
		customBossPrefab = null;
		mapBossBubblePrefab = null;
		mapBuildingButtonBG = null;
		customStageSelector = null;
		UnityEngine.Object.Destroy (currentMap.gameObject);
		currentMap = null;
	}

	public void CreateMapBossPanel (BossID iBossID, StageID iStageID)
	{

	}

	public MapID GetLastMap ()
	{
		return lastMap;
	}

	#region Factory Methods

	public MapBossScript CreateMapBoss (BossID iBossID, StageID iStageID, MapBossPositionScript bossPosition)
	{
		// Unset means no boss at this position, so nothing is created.
		if (iBossID == BossID.Unset)
			return null;
		BossInfo bossInfo = null;
		if (iBossID != BossID.Custom) {
			bossInfo = BossModel.instance.GetBossInfo (iBossID);
		} else {
			// Custom bosses are chosen per map, with the slot being the map ID's integer value
			// minus one. A map whose ID value is 3 uses custom boss slot 2.
			bossInfo = BossModel.instance.GetCustomBoss ((int)MapController.instance.currentMap.mapID - 1);
		}
		if (bossInfo != null) {
			// SetUpBossState gets one chance to fill in an unset state; if the state is still
			// unset afterwards, the boss is not shown.
			if (bossInfo.bossState == BossState.Unset) {
				bossInfo.SetUpBossState ();
			}
			if (bossInfo.bossState == BossState.Unset) {
				return null;
			}

			GameObject mapBoss = null;
			if (iBossID != BossID.Custom) {
				if (bossPrefab == null) {
					bossPrefab = Resources.Load ("Prefabs/Maps/MapBossPrefab") as GameObject;
				}
				mapBoss = UnityEngine.Object.Instantiate (bossPrefab, bossPosition.gameObject.transform.position, Quaternion.identity) as GameObject;
			} else {
				if (customBossPrefab == null) {
					customBossPrefab = Resources.Load ("Prefabs/Maps/MapCustomBossPrefab") as GameObject;
				}
				mapBoss = UnityEngine.Object.Instantiate (customBossPrefab, bossPosition.gameObject.transform.position, Quaternion.identity) as GameObject;
			}

			if (mapBoss != null) {
				// Parenting to the position marker keeps the boss placed with the map.
				mapBoss.transform.parent = bossPosition.gameObject.transform;

				MapBossScript bossScript = mapBoss.GetComponent<MapBossScript> ();
				if (bossScript != null) {
					bossScript.SetUpMapBoss (iBossID, iStageID, bossPosition);
					// Registering the boss on the map lets its random talk bubbles pick this boss.
					currentMap.AddBossToList (bossScript);
					// for unlocked amimation
					if (HashBossID (iBossID) && bossInfo.bossState != BossState.Defeated) {
						bossScript.mapBossAppearPS.gameObject.SetActive (true);
					}
					return bossScript;
				} else {
					// An instance without a MapBossScript is removed so that no bare object stays
					// in the scene.
					UnityEngine.Object.Destroy (mapBoss);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns true only the first time a given non-custom ID is passed; later calls and any Custom
	/// ID return false. In CreateMapBoss it runs before the Defeated check, so defeated bosses are
	/// recorded too.
	/// </summary>
	public bool HashBossID (BossID bossID)
	{
		bool justUnlocked = false;
		if (!unlockedBossHash.Contains (bossID) && bossID != BossID.Custom) {
			unlockedBossHash.Add (bossID);
			justUnlocked = true;
		}

		return justUnlocked;
	}

	public void CreateMapBossBubble (GameObject bubbleParent, string bubbleText)
	{
		if (mapBossBubblePrefab == null) {
			mapBossBubblePrefab = Resources.Load ("Prefabs/Maps/MapTalkBubblePrefab") as GameObject; 
		}
		GameObject mapBossBubble = UnityEngine.Object.Instantiate (mapBossBubblePrefab) as GameObject;
		if (mapBossBubble != null && bubbleParent != null) {
			mapBossBubble.transform.parent = bubbleParent.gameObject.transform;
			MapBubbleScript bubbleScript = mapBossBubble.GetComponent<MapBubbleScript> ();
			if (bubbleScript != null) {
				bubbleScript.InitializeBubble (bubbleText);
			} else {
				UnityEngine.Object.Destroy (mapBossBubble);
			}
		}
	}

	public GameObject GetMapBuildingButtonBG ()
	{
		if (mapBuildingButtonBG == null) {
			mapBuildingButtonBG = Resources.Load ("Prefabs/Maps/MapBuildingButtonBG") as GameObject;
		}
		// Each call returns a new instance that the caller places and owns.
		return UnityEngine.Object.Instantiate (mapBuildingButtonBG) as GameObject;
	}

	public MapCustomSelectorScript CreateCustomStageSelector ()
	{
		if (customStageSelector == null) {
			customStageSelector = Resources.Load ("Prefabs/Maps/MapCustomSelector") as GameObject;
		}
		GameObject stageSelector = UnityEngine.Object.Instantiate (customStageSelector) as GameObject;
		if (stageSelector != null) {
			MapCustomSelectorScript customSelector = stageSelector.GetComponent<MapCustomSelectorScript> ();
			if (customSelector != null) {
				return customSelector;
			} else {
				UnityEngine.Object.Destroy (stageSelector);
			}
		}
		return null;
	}

	#endregion Factory Methods

	#region Savable

	public SaveDict GetSaveDict ()
	{
		SaveDict saveDict = new SaveDict ();
		saveDict.Add ("lastMap", lastMap);
		return saveDict;
	}

	public void LoadSaveDict (SaveDict saveDict)
	{
		// A save without the key falls back to Map1.
		lastMap = saveDict.GetValueOrDefault ("lastMap", MapID.Map1);
	}

	#endregion Savable

	#region Events

	public void GameStateUpdatedHandler (GameState newGameState)
	{
		// Acts only while a map is loaded; updates into the Map state keep it.
		if (currentMap != null && newGameState != GameState.Map) {
			UnloadCurrentMap ();
			UnloadMapSelector ();
		}
	}

	#endregion Events

	#region MapSelector
	void LoadMapSelector ()
	{
		// An existing selector is reused and only refreshed, so switching maps does not create a
		// second one.
		if (currentMapSelector != null) {
			currentMapSelector.UpdateAllButtons ();
		} else {
			GameObject selectorGO = Resources.Load ("Prefabs/Maps/MapSelector") as GameObject;
			GameObject selectorInstance = GameObject.Instantiate (selectorGO) as GameObject;
			selectorInstance.transform.localPosition = new Vector3 (0f, 0f, -12.0f);
			currentMapSelector = selectorInstance.GetComponent<MapSelectorScript> ();
		}
	}

	public void UnloadMapSelector ()
	{

		if (currentMapSelector != null) {
			GameObject.Destroy (currentMapSelector.gameObject);
			currentMapSelector = null;
		}
	}
	#endregion
}
