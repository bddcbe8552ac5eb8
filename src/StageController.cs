/*
 * Owns the active stage instance and the per-frame state around it. LoadStage picks a cached asset
 * bundle, a confirm-then-load path, or a Resources prefab, and each path ends in
 * LoadStageFromPrefab or in false being reported through stageLoadedDelegate. A successful load
 * replaces the previous stage, restores its unlocked features from StageModel and switches the
 * game to InGame. Update turns accelerometer input into Physics.gravity, TouchEventHandler routes
 * touches that miss the HUD to weapons, multiplayer, touched objects and dropped items, and a
 * change to the Map state tears the stage down. Particle spawns are rate-limited, reward items
 * drop over time, and the last loaded stage is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageController : Singleton<StageController>, ISavable
{
	public StageScript currentStage
	{
		get;
		private set;
	}

	/// <summary>
	/// All layers except NonTouchable; built in Awake and used by GetTouchableObject.
	/// </summary>
	private int MainLayerMask;

	private int HUDLayerMask;

	public Vector3 stageGravity
	{
		get
		{
			return this.currentGravity;
		}
	}

	public Vector3 normalizedGravity
	{
		get
		{
			return this.currentGravity.normalized;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.MainLayerMask = ~(1 << LayerMask.NameToLayer("NonTouchable"));
		this.HUDLayerMask = 1 << LayerMask.NameToLayer("HUD");
		// From here on, boss kills, game state changes and touch events reach BossKilled,
		// GameStateUpdatedHandler and TouchEventHandler.
		Singleton<GameController>.instance.BossKilledDelegate += new Action<BossID>(this.BossKilled);
		Singleton<GameController>.instance.GameStateUpdatedDelegate += new Action<GameState>(this.GameStateUpdatedHandler);
		Singleton<TouchController>.instance.touchEvent += new TouchEventDelegate(this.TouchEventHandler);
	}

	protected void Update()
	{
		// Gravity follows the device only while a stage is loaded.
		if (this.currentStage != null)
		{
			// Default mode: gravity points down at gravityForce with a sideways pull of one eighth
			// of the tilt. The two negations cancel, so acceleration x of 0.5 with force 49 gives
			// x = 0.5 * 49 / 8 ≈ 3.06. It updates only while acceleration y is negative (f > 0);
			// otherwise the last gravity stays.
			if (!StageController.deviceRotationGravity)
			{
				float f = -1f * Input.acceleration.y;
				float x = Input.acceleration.x;
				if (f > 0f)
				{
					x *= -1f;
					Physics.gravity = new Vector3(-x * StageController.gravityForce / 8f, -StageController.gravityForce, 0f);
					this.currentGravity.x = Physics.gravity.x;
					this.currentGravity.y = Physics.gravity.y;
				}
				return;
			}
			// Rotation mode: readings inside ±TILT_THRESHOLD on both axes are ignored, so a device
			// lying flat keeps the last direction instead of producing a near-zero vector.
			if (Input.acceleration.x < GameConstants.TILT_THRESHOLD && Input.acceleration.x > -GameConstants.TILT_THRESHOLD && Input.acceleration.y < GameConstants.TILT_THRESHOLD && Input.acceleration.y > -GameConstants.TILT_THRESHOLD)
			{
				return;
			}
			this.currentGravity.x = Input.acceleration.x * StageController.gravityForce;
			this.currentGravity.y = Input.acceleration.y * StageController.gravityForce;
			// Direction comes from the tilt but the magnitude is fixed at 49, whatever
			// gravityForce holds; e.g. acceleration (0.6, -0.8) with z at 0 gives (29.4, -39.2).
			Physics.gravity = this.normalizedGravity * 49f;
		}
	}

	public void UseDeviceRotationForGravity()
	{
		// deviceRotationGravity is static, so this switches the mode for every StageController
		// until ResetStageGravity is called.
		StageController.deviceRotationGravity = true;
	}

	public void ResetStageGravity()
	{
		StageController.deviceRotationGravity = false;
		// Also restores the static force used by the default gravity mode and by the initial
		// currentGravity of later instances.
		StageController.gravityForce = 49f;
	}

	public void DownloadStage(StageID stageID, Action<bool> callback = null)
	{
		string bundleID = stageID.ToString();
		// Only a bundled stage missing from the cache needs a prompt; in every other case,
		// including asset bundles being off, the callback gets true at once. In the prompt, the
		// first handler downloads and the other two report false.
		if (GameModel.useAssetBundles && AssetBundleController.IsBundled(bundleID) && !AssetBundleController.isCached(bundleID))
		{
			Singleton<PanelModel>.instance.CreateConfirmationPanel(delegate(PanelScript panelScript)
			{
				Singleton<AssetBundleController>.instance.DownloadAssetBundle(bundleID, delegate(AssetBundle assetBundle)
				{
					if (assetBundle != null)
					{
						// Unload(false) releases the bundle but leaves any assets already loaded
						// from it.
						assetBundle.Unload(false);
						if (callback != null)
						{
							callback(true);
						}
					}
					else if (callback != null)
					{
						callback(false);
					}
				});
			}, delegate(PanelScript panelScript)
			{
				if (callback != null)
				{
					callback(false);
				}
			}, delegate(PanelScript panelScript)
			{
				if (callback != null)
				{
					callback(false);
				}
			}, "dl?", "Download Stage", false);
		}
		else if (callback != null)
		{
			callback(true);
		}
	}

	public void LoadLastStage(Action<bool> callback = null)
	{
		this.LoadStage(this.lastStage, callback);
	}

	public void LoadStage(StageID iStage, Action<bool> callback = null)
	{
		Singleton<HUD>.instance.SetMenuButtonHidden(false, 0.1f);
		// Assigning null and then combining with the new callback leaves exactly that callback (or
		// null), so a callback from an earlier, still pending load is dropped and its result goes
		// to the newest caller.
		this.stageLoadedDelegate = null;
		this.stageLoadedDelegate = (Action<bool>)Delegate.Combine(this.stageLoadedDelegate, callback);
		string bundleID = iStage.ToString();
		if (GameModel.useAssetBundles && AssetBundleController.IsBundled(bundleID))
		{
			// A cached bundle loads straight away; an uncached one asks first, and if the player
			// declines, false is reported.
			if (AssetBundleController.isCached(bundleID))
			{
				Singleton<AssetBundleController>.instance.LoadAssetFromBundle(bundleID, bundleID, new Action<object>(this.LoadStageFromAssetBundle));
			}
			else
			{
				Singleton<PanelModel>.instance.CreateConfirmationPanel(delegate(PanelScript panelScript)
				{
					Singleton<AssetBundleController>.instance.LoadAssetFromBundle(bundleID, bundleID, new Action<object>(this.LoadStageFromAssetBundle));
				}, delegate(PanelScript panelScript)
				{
					if (this.stageLoadedDelegate != null)
					{
						this.stageLoadedDelegate(false);
					}
				}, delegate(PanelScript panelScript)
				{
					if (this.stageLoadedDelegate != null)
					{
						this.stageLoadedDelegate(false);
					}
				}, "dl?", "Download Stage", false);
			}
		}
		else
		{
			// Without bundles, the prefab is read synchronously from Prefabs/Stages/ plus the
			// StageID name; a missing prefab reports false in LoadStageFromPrefab.
			GameObject stagePrefab = Resources.Load("Prefabs/Stages/" + bundleID) as GameObject;
			this.LoadStageFromPrefab(stagePrefab);
		}
		// Runs right after the request, before a prompted or bundle-based stage load has finished.
		Singleton<FinisherController>.instance.LoadFinisher(iStage);
	}

	private void LoadStageFromAssetBundle(object stagePrefab)
	{
		// The bundle loader hands back an object; null counts as failure and ends the load with
		// false.
		if (stagePrefab == null)
		{
			Debug.LogError("stage prefab not found");
			if (this.stageLoadedDelegate != null)
			{
				this.stageLoadedDelegate(false);
			}
			return;
		}
		this.LoadStageFromPrefab((GameObject)stagePrefab);
	}

	private void LoadStageFromPrefab(GameObject stagePrefab)
	{
		if (stagePrefab == null)
		{
			Debug.LogError("stage prefab not found");
			if (this.stageLoadedDelegate != null)
			{
				this.stageLoadedDelegate(false);
			}
			return;
		}
		// The old stage is destroyed only once a valid prefab is known, so a failed load leaves
		// the current stage in place.
		this.UnloadCurrentStage();
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(stagePrefab, Vector3.zero, Quaternion.identity);
		this.currentStage = gameObject.GetComponent<StageScript>();
		this.lastStage = this.currentStage.stageID;
		// Ids above 30 reuse the StageInfo of the id minus 30; e.g. 33 reads stage 3's unlock
		// count.
		int num = (int)Singleton<StageController>.instance.currentStage.stageID;
		if (num > 30)
		{
			num -= 30;
		}
		StageInfo stageInfo = Singleton<StageModel>.instance.GetStageInfo((StageID)num);
		int unlockedFeatures = stageInfo.unlockedFeatures;
		// Counts of 3 or more show one fewer feature: 2 shows features 0 and 1, 3 still shows 0
		// and 1, and 4 shows 0 to 2, matching DefeatBattleBoss skipping index 2.
		if (unlockedFeatures >= 3)
		{
			unlockedFeatures--;
		}
		for (int i = 0; i < unlockedFeatures; i++)
		{
			this.currentStage.ShowFeature(i, true, false);
		}
		Singleton<HUD>.instance.HideLoadingScreen(null);
		// The callback runs before the state changes to InGame, so it sees the new stage but the
		// old game state.
		if (this.stageLoadedDelegate != null)
		{
			this.stageLoadedDelegate(true);
		}
		Singleton<GameController>.instance.ChangeGameState(GameState.InGame);
	}

	public void DefeatBattleBoss(BossID bossID)
	{
		int num = (int)Singleton<StageController>.instance.currentStage.stageID;
		if (num > 30)
		{
			num -= 30;
		}
		StageInfo stageInfo = Singleton<StageModel>.instance.GetStageInfo((StageID)num);
		// Records one more unlock (ids above 30 are folded as on load) and shows the feature just
		// reached with its unlock effect. By count after the increase: 1 shows feature 0, 2 shows
		// feature 1, and 3 or more show nothing.
		stageInfo.IncreaseUnlockedFeatures();
		int i = stageInfo.unlockedFeatures - 1;
		if (i != 2)
		{
			if (i <= 2)
			{
				this.currentStage.ShowFeature(i, true, true);
			}
		}
	}

	public void BossKilled(BossID bossID)
	{
		// The multiplayer nerf scales the chance down; with a nerf of 2 and a part drop chance of
		// 0.3, the ball drops when Random.value is below 0.15, so on 15% of kills.
		if (UnityEngine.Random.value * MultiplayerController.instance.GetMultiplayerNerfAmount() < Singleton<WeaponModel>.instance.GetWeaponPartDropChance())
		{
			this.DropGotchaBall(Singleton<BossController>.instance.GetLocalBoss().head.transform.position);
		}
	}

	private void UnloadCurrentStage()
	{
		if (this.currentStage == null)
		{
			return;
		}
		BossScript.IsInWater(false);
		UnityEngine.Object.Destroy(this.currentStage.gameObject);
		// Destroy takes effect at the end of the frame, so currentStage is cleared now to keep
		// Update and later loads away from the dying stage.
		this.currentStage = null;
	}

	private void GameStateUpdatedHandler(GameState newGameState)
	{
		// Leaving for the map tears down everything bound to the stage (stage, weapons, bosses and
		// managed particle systems), then unloads assets nothing references any more.
		if (newGameState == GameState.Map)
		{
			this.UnloadCurrentStage();
			Singleton<WeaponController>.instance.ResetWeapons();
			Singleton<BossController>.instance.RemoveAllBosses();
			Singleton<StageController>.instance.ClearAllManagedPS();
			Resources.UnloadUnusedAssets();
		}
	}

	public GameObject currentStageNoAlphaCollection
	{
		get;
		private set;
	}

	public Texture currentStageNoAlphaTexture
	{
		get;
		private set;
	}

	public void LoadStageAtlas(StageID iStage)
	{
		string text = iStage.ToString() + "NoAlphaCollection";
		this.currentStageNoAlphaCollection = Resources.Load("Collections/" + text + " Data/" + text) as GameObject;
		this.currentStageNoAlphaTexture = Resources.Load("Collections/" + text + " Data/atlas0") as Texture;
		// Puts the loaded atlas texture on the collection's first material; both loads must have
		// found their asset.
		this.currentStageNoAlphaCollection.GetComponent<tk2dSpriteCollectionData>().materials[0].mainTexture = this.currentStageNoAlphaTexture;
	}

	public void UnloadCurrentStageAtlas()
	{
		// Needs a loaded stage; unloads the texture on the first material of the background
		// sprite's collection.
		Resources.UnloadAsset(this.currentStage.background.Collection.materials[0].mainTexture);
	}

	public tk2dSpriteCollectionData GetCurrentCollectionData()
	{
		return this.currentStageNoAlphaCollection.GetComponent<tk2dSpriteCollectionData>();
	}

	private void TouchEventHandler(int touchIndex, TouchType touchType, Vector3 worldPosition)
	{
		// A touch is tracked only from its Began event; the HUD hit and the touched object are
		// decided once here and reused for later events with the same index.
		if (touchType == TouchType.Began)
		{
			this.activeTouches.Add(touchIndex);
			this.touchedHUD[touchIndex] = this.TouchedHUD(worldPosition);
			if (!this.touchedHUD[touchIndex])
			{
				this.allTouchedGOs[touchIndex] = this.GetTouchableObject(worldPosition);
			}
			else
			{
				this.allTouchedGOs[touchIndex] = null;
			}
		}
		// Events for an index that did not begin here, or that has already ended, are dropped.
		if (!this.activeTouches.Contains(touchIndex))
		{
			return;
		}
		// Touches that started on the HUD reach none of the game handlers.
		if (!this.touchedHUD[touchIndex])
		{
			Singleton<WeaponController>.instance.TouchAction(this.allTouchedGOs[touchIndex], touchIndex, touchType, worldPosition);
			MultiplayerController.instance.TouchAction(this.allTouchedGOs[touchIndex], touchIndex, touchType, worldPosition);
			if (this.allTouchedGOs[touchIndex] != null)
			{
				this.allTouchedGOs[touchIndex].TouchAction(touchIndex, touchType, worldPosition);
			}
			if (touchType == TouchType.Began)
			{
				List<DroppedItem> allDroppedItems = DroppedItem.allDroppedItems;
				int count = allDroppedItems.Count;
				// Walking backward lets RemoveAt drop destroyed items without skipping the next
				// one.
				for (int i = count - 1; i >= 0; i--)
				{
					if (allDroppedItems[i] != null)
					{
						allDroppedItems[i].ItemTouched(worldPosition);
					}
					else
					{
						allDroppedItems.RemoveAt(i);
					}
				}
			}
		}
		if (touchType == TouchType.Ended)
		{
			// The entries in touchedHUD and allTouchedGOs stay behind and are overwritten by the
			// next Began with this index.
			this.activeTouches.Remove(touchIndex);
		}
	}

	private bool TouchedHUD(Vector3 worldPosition)
	{
		// The world point is projected to screen space with the main camera, then cast as a ray
		// from the HUD camera against the HUD layer only.
		Vector3 position = Camera.main.WorldToScreenPoint(worldPosition);
		Ray ray = Singleton<HUD>.instance.hudCamera.ScreenPointToRay(position);
		return Physics.Raycast(ray, float.PositiveInfinity, this.HUDLayerMask);
	}

	public TouchableObject GetTouchableObject(Vector3 position)
	{
		// Casts along +z and looks only at the first collider hit outside NonTouchable; if that
		// collider has no TouchableObject, null is returned even when a touchable lies behind it.
		Ray ray = new Ray(position, Vector3.forward);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, this.MainLayerMask))
		{
			GameObject gameObject = raycastHit.collider.gameObject;
			TouchableObject component = gameObject.GetComponent<TouchableObject>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	public GameObject CreateManagedPS(GameObject iPrefab, Vector3 iPosition, Quaternion iRotation)
	{
		if (iPrefab == null)
		{
			return null;
		}
		GameObject gameObject = null;
		// Each spawn raises the count and schedules DecrementPSCount 0.1 s later, so at most 20
		// spawns fit in any 0.1 s window; over the limit, nothing is created and null is returned.
		if (this.currentPSCount < this.MAX_PS_COUNT)
		{
			this.currentPSCount++;
			base.Invoke("DecrementPSCount", this.minPSDelta);
			gameObject = (GameObject)UnityEngine.Object.Instantiate(iPrefab, iPosition, iRotation);
			this.allManagedPS.Add(gameObject);
		}
		return gameObject;
	}

	public void AddManagedPS(GameObject psGO)
	{
		if (psGO != null)
		{
			// Registers an object made elsewhere for ClearAllManagedPS without counting it toward
			// the rate limit.
			this.allManagedPS.Add(psGO);
		}
	}

	private void DecrementPSCount()
	{
		this.currentPSCount--;
	}

	public void ClearAllManagedPS()
	{
		foreach (GameObject gameObject in this.allManagedPS)
		{
			if (gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		this.allManagedPS.Clear();
		this.currentPSCount = 0;
		// Cancelling the pending decrements after resetting to 0 keeps the count from going
		// negative.
		base.CancelInvoke("DecrementPSCount");
	}

	public void DropCoins(int coins, Vector2 pos)
	{
		// At most 20 coins are animated and the rest go straight to gold; e.g. 35 coins adds 15 at
		// once and drops 20 over about 2 s.
		int coins2 = coins;
		if (coins > this.MAX_ITEMS_TO_DROP)
		{
			coins2 = this.MAX_ITEMS_TO_DROP;
			Singleton<PlayerModel>.instance.AddGold(coins - this.MAX_ITEMS_TO_DROP);
		}
		base.StartCoroutine(this.DropCoinsCoroutine(coins2, pos));
	}

	public void DropDiamonds(int diamonds, Vector2 pos, bool dropAtBoss = true)
	{
		int diamonds2 = diamonds;
		// Same cap as DropCoins, with the surplus added to diamonds.
		if (diamonds > this.MAX_ITEMS_TO_DROP)
		{
			diamonds2 = this.MAX_ITEMS_TO_DROP;
			Singleton<PlayerModel>.instance.AddDiamond(diamonds - this.MAX_ITEMS_TO_DROP);
		}
		base.StartCoroutine(this.DropPrefabsCoroutine(this.diamondPrefab, diamonds2, pos, dropAtBoss));
	}

	public void DropHearts(int hearts, Vector2 pos, bool dropAtBoss = true)
	{
		int hearts2 = hearts;
		// Same cap, with the surplus added to hearts.
		if (hearts > this.MAX_ITEMS_TO_DROP)
		{
			hearts2 = this.MAX_ITEMS_TO_DROP;
			Singleton<PlayerModel>.instance.AddHeart(hearts - this.MAX_ITEMS_TO_DROP);
		}
		base.StartCoroutine(this.DropPrefabsCoroutine(this.heartPrefab, hearts2, pos, dropAtBoss));
	}

	public void DropBossTrophy(Vector2 pos)
	{
		this.DropItem(this.trophyPrefab, 1, new Vector3(pos.x, pos.y, 0f));
	}

	public void DropGotchaBall(Vector2 pos)
	{
		this.DropItem(this.gotchaBallPrefab, 1, new Vector3(pos.x, pos.y, 0f));
	}

	public void DropGotchaBall(Vector2 pos, WeaponPartID droppedPart)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.gotchaBallPrefab);
		GotchaBall component = gameObject.GetComponent<GotchaBall>();
		component.Initialize(pos, 1, droppedPart);
	}

	private IEnumerator DropCoinsCoroutine(int coins, Vector2 position)
	{
		for (int i = 0; i < coins; i++)
		{
			this.DropItem(this.coinPrefab, 1, new Vector3(position.x, position.y, 0f));
			AudioController.instance.PlaySound(SoundEnum.Impact14);
			// One coin for each dropItemDeltaTime (0.1 s), each with a sound.
			yield return new WaitForSeconds(this.dropItemDeltaTime);
		}
		yield break;
	}

	private IEnumerator DropPrefabsCoroutine(GameObject prefab, int count, Vector2 position, bool dropAtBoss = true)
	{
		if (prefab == null)
		{
			Debug.LogError("Null Prefab");
			yield return null;
			yield break;
		}
		for (int i = 0; i < count; i++)
		{
			Vector3 pos = new Vector3(position.x, position.y, 0f);
			// The local boss is looked up on every item, so items place 1.5 units above its head
			// while it exists and fall back to position once it is gone or dropAtBoss is false.
			BossScript oneBoss = Singleton<BossController>.instance.GetLocalBoss();
			if (oneBoss != null && dropAtBoss)
			{
				Vector3 vector = oneBoss.head.transform.position;
				pos = new Vector3(vector.x, oneBoss.head.transform.position.y + 1.5f, 0f);
			}
			this.DropItem(prefab, 1, pos);
			AudioController.instance.PlaySound(SoundEnum.Impact21);
			yield return new WaitForSeconds(this.dropItemDeltaTime);
		}
		yield break;
	}

	private void DropItem(GameObject prefab, int containedCount, Vector2 position)
	{
		// position is a Vector2, so the z of the Vector3 that callers pass is dropped.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		DroppedItem component = gameObject.GetComponent<DroppedItem>();
		component.Initialize(position, containedCount);
	}

	public SaveDict GetSaveDict()
	{
		return new SaveDict
		{
			{
				"lastStage",
				this.lastStage
			}
		};
	}

	public void LoadSaveDict(SaveDict saveDict)
	{
		// A missing key falls back to Stage1, matching the field's default.
		this.lastStage = saveDict.GetValueOrDefault<StageID>("lastStage", StageID.Stage1);
	}

	/// <summary>
	/// Holds only the callback of the most recent LoadStage call.
	/// </summary>
	private Action<bool> stageLoadedDelegate;

	/// <summary>
	/// Touch indices whose Began was seen and whose Ended has not come yet.
	/// </summary>
	private HashSet<int> activeTouches = new HashSet<int>();

	/// <summary>
	/// Touched object for each touch index; null when the touch began on the HUD or on nothing
	/// touchable.
	/// </summary>
	private Dictionary<int, TouchableObject> allTouchedGOs = new Dictionary<int, TouchableObject>();

	private Dictionary<int, bool> touchedHUD = new Dictionary<int, bool>();

	private StageID lastStage = StageID.Stage1;

	private List<GameObject> allManagedPS = new List<GameObject>();

	private int currentPSCount;

	private int MAX_PS_COUNT = 20;

	private float minPSDelta = 0.1f;

	private static bool deviceRotationGravity;

	public static float gravityForce = 49f;

	/// <summary>
	/// Set from the static gravityForce when the instance is created; Update keeps x and y in step
	/// with the gravity it applies.
	/// </summary>
	public Vector3 currentGravity = new Vector3(0f, -StageController.gravityForce, 0f);

	public GameObject coinPrefab;

	public GameObject diamondPrefab;

	public GameObject heartPrefab;

	public GameObject trophyPrefab;

	public GameObject gotchaBallPrefab;

	/// <summary>
	/// Seconds between items dropped by the coroutines.
	/// </summary>
	private float dropItemDeltaTime = 0.1f;

	/// <summary>
	/// Largest number of coins, diamonds or hearts spawned per drop call.
	/// </summary>
	private int MAX_ITEMS_TO_DROP = 20;
}
