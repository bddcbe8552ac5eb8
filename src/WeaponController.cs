/*
 * Selects and caches one WeaponManager per weapon, routes touches to the right manager, and limits
 * how many spawned weapon objects stay alive. SelectWeapon builds a manager from a Resources
 * prefab the first time a weapon is used and reuses it after that. Level and customization events
 * from GameController and WeaponModel are pushed into those cached managers. Spawned objects go
 * into one of three FIFO pools chosen by their WeaponScript, and registering past a pool's limit
 * recycles or destroys the oldest object. Entering Map clears the pools and entering InGame
 * reselects the last weapon; favourite, recent and last-selected weapons are saved as enum
 * integers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class WeaponController : Singleton<WeaponController>, ISavable
{
	/// <summary>
	/// Shared capacity of the favourite and recent lists. Adding or removing a favourite resizes
	/// the recent list to the slots favourites leave, e.g. 12 - 4 favourites = 8.
	/// </summary>
	public const int MAX_FAVOURITE_WEAPONS = 12;
	
	public WeaponManager currentWeaponManager {get; private set;}
	
	/// <summary>
	/// One manager per weapon created so far. Entries stay after deselection, so reselecting reuses
	/// the same instance and the level and customization handlers can still reach it.
	/// </summary>
	private Dictionary<WeaponID, WeaponManager> activeWeaponManagers = new Dictionary<WeaponID, WeaponManager>(Comparers.WeaponIDComparer);
	
	
// Weapon GO clean up data
	private Dictionary<GameObject, LinkedListNode<GameObject>> allMiscGOs = new Dictionary<GameObject, LinkedListNode<GameObject>>(MAX_MISC_GO_COUNT, Comparers.GameObjectComparer);
	/// <summary>
	/// Each pool pairs a dictionary from object to its list node with a linked list kept in
	/// registration order. The dictionary gives constant-time membership checks and removal, and
	/// the list's head is the oldest object, which is evicted first. The MAX_*_GO_COUNT statics
	/// used as initial capacities are set before any instance exists, even though they are declared
	/// further down.
	/// </summary>
	private LinkedList<GameObject> allMiscGOsList = new LinkedList<GameObject>();

	/// <summary>
	/// Pool for objects whose WeaponScript has no positive autoDestroyTime.
	/// </summary>
	private Dictionary<GameObject, LinkedListNode<GameObject>> allPermanentWeapons = new Dictionary<GameObject, LinkedListNode<GameObject>>(MAX_PERMANENT_GO_COUNT, Comparers.GameObjectComparer);
	private LinkedList<GameObject> allPermanentWeaponsList = new LinkedList<GameObject>();

	/// <summary>
	/// Pool for objects whose WeaponScript has an autoDestroyTime above zero.
	/// </summary>
	private Dictionary<GameObject, LinkedListNode<GameObject>> allTemporaryWeapons = new Dictionary<GameObject, LinkedListNode<GameObject>>(MAX_TEMPORARY_GO_COUNT, Comparers.GameObjectComparer);
	private LinkedList<GameObject> allTemporaryWeaponsList = new LinkedList<GameObject>();
	
	
	
	/// <summary>
	/// Changed only after a successful selection, so a WeaponID.None request or a failed load keeps
	/// the previous value for Start and the next InGame to select again.
	/// </summary>
	public WeaponID lastSelectedWeapon { get; private set; }
	/// <summary>
	/// Holds only weapons that are not favourites: SelectWeapon skips enqueueing favourites, and
	/// AddFavouriteWeapon removes a new favourite from this list.
	/// </summary>
	public FixedSizeUniqueQueue<WeaponID> recentlyUsedWeapons { get; private set; }
	public FixedSizeUniqueQueue<WeaponID> favouriteWeapons { get; private set; }
	
	/// <summary>
	/// Loaded once here; it is null if the resource is missing or is not a PhysicMaterial, because
	/// of the as cast.
	/// </summary>
	public PhysicMaterial itemDropMaterial { get; private set; }

	protected static int MAX_MISC_GO_COUNT = 100;

	protected static int MAX_PERMANENT_GO_COUNT = 20;
	protected static int MAX_TEMPORARY_GO_COUNT = 50;
	
	protected void Awake()
	{
		base.Awake();
		
		recentlyUsedWeapons = new FixedSizeUniqueQueue<WeaponID>(MAX_FAVOURITE_WEAPONS);
		favouriteWeapons = new FixedSizeUniqueQueue<WeaponID>(MAX_FAVOURITE_WEAPONS);		
		
		// GameController and WeaponModel instances must already exist at this Awake; OnDestroy
		// removes the same three handlers.
		GameController.instance.GameStateUpdatedDelegate += GameStateUpdatedHandler;
		
		GameController.instance.WeaponLevelChangedDelegate += WeaponLevelChangedHandler;
		WeaponModel.instance.weaponCustomizationChangedDelegate += WeaponCustomizationChangedHandler;
		
		itemDropMaterial = Resources.Load("Prefabs/PhysicMaterial/DroppedItemMaterial") as PhysicMaterial;
	}
	
	protected void Start()
	{
		// This only takes effect if the game is already InGame; otherwise GameStateUpdatedHandler
		// selects the weapon when InGame is entered.
		SelectWeapon(lastSelectedWeapon);
	}
	
	protected void OnDestroy()
	{
		GameController.instance.GameStateUpdatedDelegate -= GameStateUpdatedHandler;
		
		GameController.instance.WeaponLevelChangedDelegate -= WeaponLevelChangedHandler;
		WeaponModel.instance.weaponCustomizationChangedDelegate -= WeaponCustomizationChangedHandler;
	}
	
	
	
	/// <summary>
	/// Nothing happens outside InGame, and choosing the active weapon again only calls
	/// ReselectWeapon. Otherwise the current manager is deselected first, so a WeaponID.None
	/// request or a failed load leaves no weapon active. The multiplayer call, lastSelectedWeapon,
	/// the recent list and WeaponChangedDelegate are updated only once a manager was obtained.
	/// </summary>
	public void SelectWeapon(WeaponID weaponID)
	{
		if (GameController.instance.currentGameState != GameState.InGame)
		{
			return;
		}
		
		if (currentWeaponManager != null && currentWeaponManager.weaponID == weaponID)
		{
			currentWeaponManager.ReselectWeapon();
			return;
		}
		
		DeselectCurrentWeapon();
		
		if (weaponID == WeaponID.None)
		{
			return;
		}
		
		// The null test also catches a cached manager whose GameObject was destroyed, since Unity
		// objects then compare equal to null; such a weapon gets a fresh instance.
		if (activeWeaponManagers.ContainsKey(weaponID) && activeWeaponManagers[weaponID] != null)
		{
			currentWeaponManager = activeWeaponManagers[weaponID];
			currentWeaponManager.ReselectWeapon();
		}
		else
		{
			// Example: an enum member named Pistol loads
			// Prefabs/Weapons/PistolWeaponManagerPrefab.
			GameObject weaponManagerPrefab = GetWeaponManagerPrefab(weaponID);
			
			if (weaponManagerPrefab == null)
			{
				Debug.LogError("<" + weaponID + "> weapon manager prefab not found");
				return;
			}
			
			GameObject weaponManagerInstance = Instantiate(weaponManagerPrefab) as GameObject;
			
			currentWeaponManager = weaponManagerInstance.GetComponent<WeaponManager>();
			
			if (currentWeaponManager != null)
			{
				// The manager is cached before setup so later level and customization events reach
				// it. Level and customization are applied before SelectWeapon so the weapon starts
				// with current values.
				activeWeaponManagers[weaponID] = currentWeaponManager;
				
				currentWeaponManager.SetWeaponLevel(WeaponModel.instance.GetWeaponLevel(weaponID));
				currentWeaponManager.ApplyCustomization(WeaponModel.instance.GetCustomization(weaponID));
				
				currentWeaponManager.SelectWeapon();
			}
			else
			{
				// currentWeaponManager is already null here, so no weapon is active and the
				// instantiated object is not cached.
				Debug.LogError("<" + weaponID + "> weapon manager script not found");
				return;
			}
		}
		
		MultiplayerController.instance.SelectWeapon(weaponID);
		
		lastSelectedWeapon = weaponID;
		
		if (!favouriteWeapons.Contains(weaponID))
		{
			recentlyUsedWeapons.Enqueue(weaponID);
		}
		
		if (GameController.instance.WeaponChangedDelegate != null)
		{
			GameController.instance.WeaponChangedDelegate(weaponID);
		}
	}
	
	/// <summary>
	/// Clears currentWeaponManager but keeps its cache entry and lastSelectedWeapon.
	/// </summary>
	public void DeselectCurrentWeapon()
	{
		// Deselect current weapon if any
		if (currentWeaponManager != null)
		{
			currentWeaponManager.DeselectWeapon();
			
			currentWeaponManager = null;
		}
	}
	
	/// <summary>
	/// Builds the path from the enum member's name. It returns null when nothing is at that path or
	/// the asset is not a GameObject.
	/// </summary>
	public static GameObject GetWeaponManagerPrefab(WeaponID weaponID)
	{
		string weaponName = System.Enum.GetName(typeof(WeaponID), weaponID);
		string prefabLoadPath = "Prefabs/Weapons/" + weaponName + "WeaponManagerPrefab";
		
		GameObject managerPrefab = Resources.Load(prefabLoadPath) as GameObject;
		
		return managerPrefab;
	}
	
	
	/// <summary>
	/// Sends a touch to the manager that was current when the touch began, so switching weapons
	/// mid-touch keeps feeding the original manager. Touches with no recorded manager are dropped.
	/// A manager gets the touch only if it forces touch actions, nothing was touched, or the
	/// touched object forces weapon actions.
	/// </summary>
	public void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		if (touchType == TouchType.Began)
		{
			activeTouches[touchIndex] = currentWeaponManager;
		}
		
		WeaponManager weaponManager = activeTouches.ContainsKey(touchIndex)?activeTouches[touchIndex] : null;
		
		if (weaponManager != null)
		{
			if (weaponManager.forceTouchAction || touchedObject == null || touchedObject.forceWeaponAction)
			{
				// Managers receive positions on the z = 0 plane.
				position.z = 0f;
				
				weaponManager.TouchAction(touchedObject, touchIndex, touchType, position);
			}
		}
	}
	
	
	/// <summary>
	/// Keyed by touch index. Each Began overwrites its entry, and nothing here removes entries, so
	/// an entry holds null if no weapon was current when that touch began.
	/// </summary>
	private Dictionary<int, WeaponManager> activeTouches = new Dictionary<int, WeaponManager>();
	
	
	/// <summary>
	/// Picks a pool from the object's WeaponScript: no script goes to misc, autoDestroyTime above 0
	/// goes to temporary, anything else goes to permanent. UnregisterWeapon repeats this test, so
	/// the script and its autoDestroyTime must stay the same for the object to be found again.
	/// </summary>
	public void RegisterWeapon(GameObject weaponGO)
	{
		if (weaponGO == null)
		{
			return;
		}

		WeaponScript weaponScript = weaponGO.GetComponent<WeaponScript>();
		
		if (weaponScript == null)
		{
			RegisterMiscGO(weaponGO);
		}
		else if (weaponScript.autoDestroyTime > 0)
		{
			RegisterTemporaryWeaponGO(weaponGO);
		}
		else
		{
			RegisterPermanentWeaponGO(weaponGO);
		}
	}
	/// <summary>
	/// Duplicates are ignored. When the pool already holds MAX_MISC_GO_COUNT objects, the oldest is
	/// taken out of both structures and recycled or destroyed before the new one is appended; e.g.
	/// the 101st distinct object evicts the first.
	/// </summary>
	private void RegisterMiscGO(GameObject iGO)
	{
		if (allMiscGOs.ContainsKey(iGO))
		{
			return;
		}
		
		if (allMiscGOs.Count >= MAX_MISC_GO_COUNT)
		{
			// The head can be an object Unity already destroyed; the null check avoids calling
			// GetComponent on it.
			GameObject firstGO = allMiscGOsList.First.Value;
			allMiscGOsList.RemoveFirst();
			allMiscGOs.Remove(firstGO);
			
			RecycleObject recycleObject = (firstGO != null)?firstGO.GetComponent<RecycleObject>() : null;
			
			if (recycleObject != null)
			{
				recycleObject.Recycle(0);
			}
			else
			{
				Destroy(firstGO);
			}
		}
		
		LinkedListNode<GameObject> node = new LinkedListNode<GameObject>(iGO);
		allMiscGOsList.AddLast(node);
		allMiscGOs[iGO] = node;
		
		// Only misc objects get an UnregisterWeaponHelper, and it is added once, only if absent.
		UnregisterWeaponHelper helper = iGO.GetComponent<UnregisterWeaponHelper>();
		
		if (helper == null)
		{
			helper = iGO.AddComponent<UnregisterWeaponHelper>();
		}
	}
	/// <summary>
	/// Same FIFO eviction as the misc pool, capped at MAX_PERMANENT_GO_COUNT. An evicted object
	/// with a WeaponScript is ended through DestroyWeapon before recycling or Destroy are tried.
	/// </summary>
	private void RegisterPermanentWeaponGO(GameObject iGO)
	{
		if (allPermanentWeapons.ContainsKey(iGO))
		{
			return;
		}
		
		if (allPermanentWeapons.Count >= MAX_PERMANENT_GO_COUNT)
		{
			GameObject firstGO = allPermanentWeaponsList.First.Value;
			allPermanentWeaponsList.RemoveFirst();
			allPermanentWeapons.Remove(firstGO);
			
			WeaponScript weaponScript = (firstGO != null)?firstGO.GetComponent<WeaponScript>() : null;
			RecycleObject recycleObject = (firstGO != null)?firstGO.GetComponent<RecycleObject>() : null;
			
			if (weaponScript != null)
			{
				weaponScript.DestroyWeapon();
			}
			else if (recycleObject != null)
			{
				recycleObject.Recycle(0);
			}
			else
			{
				Destroy(firstGO);
			}
		}
		
		LinkedListNode<GameObject> node = new LinkedListNode<GameObject>(iGO);
		allPermanentWeaponsList.AddLast(node);
		allPermanentWeapons[iGO] = node;
	}
	/// <summary>
	/// Same eviction order as the permanent pool, capped at MAX_TEMPORARY_GO_COUNT.
	/// </summary>
	private void RegisterTemporaryWeaponGO(GameObject iGO)
	{
		if (allTemporaryWeapons.ContainsKey(iGO))
		{
			return;
		}
		
		if (allTemporaryWeapons.Count >= MAX_TEMPORARY_GO_COUNT)
		{
			GameObject firstGO = allTemporaryWeaponsList.First.Value;
			allTemporaryWeaponsList.RemoveFirst();
			allTemporaryWeapons.Remove(firstGO);
			
			WeaponScript weaponScript = (firstGO != null)?firstGO.GetComponent<WeaponScript>() : null;
			RecycleObject recycleObject = (firstGO != null)?firstGO.GetComponent<RecycleObject>() : null;
			
			if (weaponScript != null)
			{
				weaponScript.DestroyWeapon();
			}
			else if (recycleObject != null)
			{
				recycleObject.Recycle(0);
			}
			else
			{
				Destroy(firstGO);
			}
		}
		
		LinkedListNode<GameObject> node = new LinkedListNode<GameObject>(iGO);
		allTemporaryWeaponsList.AddLast(node);
		allTemporaryWeapons[iGO] = node;
	}
	/// <summary>
	/// Removes the object from the pool its current components select. An object not found there is
	/// left alone, and nothing is destroyed.
	/// </summary>
	public void UnregisterWeapon(GameObject weaponGO)
	{
		if (weaponGO == null)
		{
			return;
		}

		WeaponScript weaponScript = weaponGO.GetComponent<WeaponScript>();
		
		if (weaponScript == null)
		{
			if (allMiscGOs.ContainsKey(weaponGO))
			{
				allMiscGOsList.Remove(allMiscGOs[weaponGO]);
				allMiscGOs.Remove(weaponGO);
			}
		}
		else if (weaponScript.autoDestroyTime > 0)
		{
			if (allTemporaryWeapons.ContainsKey(weaponGO))
			{
				allTemporaryWeaponsList.Remove(allTemporaryWeapons[weaponGO]);
				allTemporaryWeapons.Remove(weaponGO);
			}
		}
		else
		{
			if (allPermanentWeapons.ContainsKey(weaponGO))
			{
				allPermanentWeaponsList.Remove(allPermanentWeapons[weaponGO]);
				allPermanentWeapons.Remove(weaponGO);
			}
		}
	}	
	
	/// <summary>
	/// Each pool's keys are copied first, so no dictionary is being enumerated while the destroy
	/// calls run. All six collections are emptied afterwards, whatever those calls did.
	/// </summary>
	public void ResetWeapons()
	{
		DestroyAllWeaponsInArray(allPermanentWeapons.Keys.ToArray());
		DestroyAllWeaponsInArray(allTemporaryWeapons.Keys.ToArray());
		DestroyAllWeaponsInArray(allMiscGOs.Keys.ToArray());

		allPermanentWeapons.Clear();
		allPermanentWeaponsList.Clear();

		allTemporaryWeapons.Clear();
		allTemporaryWeaponsList.Clear();
		
		allMiscGOs.Clear();
		allMiscGOsList.Clear();

	}
	
	/// <summary>
	/// For each object this tries WeaponScript.DestroyWeapon, then RecycleObject.Recycle(0), then
	/// Destroy. Entries already destroyed compare equal to null and are skipped.
	/// </summary>
	private void DestroyAllWeaponsInArray(GameObject[] iArray)
	{
		for (int i = 0; i < iArray.Length; i++)
		{
			if (iArray[i] != null)
			{
				WeaponScript weaponScript = iArray[i].GetComponent<WeaponScript>();
				RecycleObject recycleObject = iArray[i].GetComponent<RecycleObject>();
				
				if (weaponScript != null)
				{
					weaponScript.DestroyWeapon();
				}
				else if (recycleObject != null)
				{
					recycleObject.Recycle(0);
				}
				else
				{
					GameObject.Destroy(iArray[i].gameObject);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// On Map the spawned objects are cleared before the weapon is deselected. Entering InGame
	/// reselects lastSelectedWeapon, and other states change nothing.
	/// </summary>
	protected void GameStateUpdatedHandler(GameState newGameState)
	{
		if (newGameState == GameState.Map)
		{
			ResetWeapons();
			DeselectCurrentWeapon();
		}
		else if (newGameState == GameState.InGame)
		{
			SelectWeapon(lastSelectedWeapon);
		}
	}
	
	/// <summary>
	/// Only managers already created are updated; others read their level from WeaponModel when
	/// SelectWeapon instantiates them.
	/// </summary>
	protected void WeaponLevelChangedHandler(WeaponID weaponID, WeaponLevel weaponLevel)
	{
		if (activeWeaponManagers.ContainsKey(weaponID))
		{
			activeWeaponManagers[weaponID].SetWeaponLevel(weaponLevel);
		}
	}
	
	/// <summary>
	/// Same rule as the level handler, for customizations.
	/// </summary>
	protected void WeaponCustomizationChangedHandler(WeaponID weaponID, WeaponCustomizationID customizationID)
	{
		if (activeWeaponManagers.ContainsKey(weaponID))
		{
			activeWeaponManagers[weaponID].ApplyCustomization(customizationID);
		}
	}
	
	/// <summary>
	/// Does nothing for a weapon that is already a favourite. The weapon leaves the recent list,
	/// which is resized to the slots favourites leave (5 favourites give 7). The delegate fires
	/// only on an actual addition.
	/// </summary>
	public void AddFavouriteWeapon(WeaponID weapon)
	{
		if (favouriteWeapons.Contains(weapon))
		{
			return;
		}
		
		favouriteWeapons.Enqueue(weapon);
		recentlyUsedWeapons.Remove(weapon);
		recentlyUsedWeapons.Resize(MAX_FAVOURITE_WEAPONS - favouriteWeapons.Count);
		
		if (GameController.instance.WeaponAddedToFavouriteDelegate != null)
		{
			GameController.instance.WeaponAddedToFavouriteDelegate.Invoke(weapon);
		}
	}
	
	/// <summary>
	/// Mirror of AddFavouriteWeapon. The removed weapon is not put back into the recent list; that
	/// list only regains capacity.
	/// </summary>
	public void RemoveFavouriteWeapon(WeaponID weapon)
	{
		if (!favouriteWeapons.Contains(weapon))
		{
			return;
		}
		
		favouriteWeapons.Remove(weapon);
		recentlyUsedWeapons.Resize(MAX_FAVOURITE_WEAPONS - favouriteWeapons.Count);
		
		if (GameController.instance.WeaponRemoveFromFavouriteDelegate != null)
		{
			GameController.instance.WeaponRemoveFromFavouriteDelegate.Invoke(weapon);
		}
	}
	
	public bool IsFavouriteWeapon(WeaponID weapon)
	{
		return favouriteWeapons.Contains(weapon);
	}
	
	/// <summary>
	/// Returns the live queue, not a copy. LoadSaveDict replaces the instance, so references taken
	/// earlier stop following the controller.
	/// </summary>
	public FixedSizeUniqueQueue<WeaponID> GetFavouriteWeapons()
	{
		return favouriteWeapons;
	}
	
	public FixedSizeUniqueQueue<WeaponID> GetRecentlyUsedWeapons()
	{
		return recentlyUsedWeapons;
	}
	
	
	/// <summary>
	/// Stores weapons as enum integers: favWeapons and recWeapons as lists in the order ToArray
	/// returns, plus lastSelectedWeapon.
	/// </summary>
	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		
		List<int> favs = new List<int>();
		List<int> recs = new List<int>();
		
		WeaponID[] favArray = favouriteWeapons.ToArray();
		WeaponID[] recArray = recentlyUsedWeapons.ToArray();
		
		for (int i = 0; i < favArray.Length; i++)
		{
			favs.Add((int)(favArray[i]));
		}
		
		for (int i = 0; i < recArray.Length; i++)
		{
			recs.Add((int)(recArray[i]));
		}
		
		saveDict.Add("favWeapons", favs);
		saveDict.Add("recWeapons", recs);
		saveDict.Add("lastSelectedWeapon", (int)lastSelectedWeapon);
		
		return saveDict;
	}
	
	/// <summary>
	/// Rebuilds both queues from the saved integers with capacity MAX_FAVOURITE_WEAPONS each,
	/// replacing the old instances. WeaponID.None is passed as the default for a missing
	/// lastSelectedWeapon. The weapon itself is not selected here.
	/// </summary>
	public void LoadSaveDict(SaveDict saveDict)
	{
		List<int> favs = saveDict.GetValueOrEmpty<List<int>>("favWeapons");
		List<int> recs = saveDict.GetValueOrEmpty<List<int>>("recWeapons");
		
		WeaponID[] favArray = new WeaponID[favs.Count];
		WeaponID[] recArray = new WeaponID[recs.Count];
		
		for (int i = 0; i < favArray.Length; i++)
		{
			favArray[i] = (WeaponID)(favs[i]);
		}
		
		for (int i = 0; i < recArray.Length; i++)
		{
			recArray[i] = (WeaponID)(recs[i]);
		}
		
		favouriteWeapons = new FixedSizeUniqueQueue<WeaponID>(favArray, MAX_FAVOURITE_WEAPONS);
		recentlyUsedWeapons = new FixedSizeUniqueQueue<WeaponID>(recArray, MAX_FAVOURITE_WEAPONS);
		
		lastSelectedWeapon = (WeaponID)saveDict.GetValueOrDefault<int>("lastSelectedWeapon",(int)WeaponID.None);
	}	
}
