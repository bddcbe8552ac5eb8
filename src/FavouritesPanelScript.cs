using UnityEngine;
using System;
using System.Collections.Generic;


public class FavouritesPanelScript : MonoBehaviour
{
	/// <summary>
	/// The panel starts at MOVE_OUT_POS and slides left by 1.39 to MOVE_IN_POS. y and z stay the
	/// same.
	/// </summary>
	private static Vector3 MOVE_IN_POS = new Vector3(-1.39f, -1.86f, 2f);
	private static Vector3 MOVE_OUT_POS = new Vector3(0f, -1.86f, 2f);

    // Scrolling Icons
    public UIScrollList scrollList;
    public GameObject listItemPrefab;

    // Ordered Weapon List
    List<WeaponID> fullWeaponList = new List<WeaponID>();
    Dictionary<WeaponID, FavouriteListItemScript> weaponListCache = new Dictionary<WeaponID, FavouriteListItemScript>();

    private bool isMovedIn = false;

	// Use this for game object initialization
	void Awake ()
    {
		transform.localPosition = MOVE_OUT_POS;
	}
	
	// Use this for game start initialization
	void Start ()
    {
		PopulateFavouritesList();
		// All three events share one handler, because any of them can change a weapon's place in
		// the list.
		Singleton<GameController>.instance.WeaponChangedDelegate += WeaponChanged;
		Singleton<GameController>.instance.WeaponAddedToFavouriteDelegate += WeaponChanged;
		Singleton<GameController>.instance.WeaponRemoveFromFavouriteDelegate += WeaponChanged;
	}
	
    void OnDestroy()
    {
		if(Singleton<GameController>.instance != null)
        {
            Singleton<GameController>.instance.WeaponChangedDelegate -= WeaponChanged;
            Singleton<GameController>.instance.WeaponAddedToFavouriteDelegate -= WeaponChanged;
            Singleton<GameController>.instance.WeaponRemoveFromFavouriteDelegate -= WeaponChanged;
        }
	}
	
	private void WeaponChanged(WeaponID weapon)
    {
		UpdateWeaponPosition(weapon);
	}

	private void WeaponFavourited(WeaponID weapon)
    {
		UpdateWeaponPosition(weapon);
	}

	public void ToggleFavouritesPanel (tk2dUIItem source)
    {
		// isMovedIn flips right away, so a second tap during the 0.2 s tween reverses the slide.
		if(isMovedIn) 
        {
			Utils.MoveTo(gameObject, MOVE_OUT_POS, EZAnimation.EASING_TYPE.Linear, 0.2f, 0f);
		} 
        else 
        {
			Utils.MoveTo(gameObject, MOVE_IN_POS, EZAnimation.EASING_TYPE.Linear, 0.2f, 0f);
            // Recorded only when the panel opens.
            Singleton<NarratorModel>.instance.MarkFavMenuOpen();
		}

		isMovedIn = !isMovedIn;
	}

	private void UpdateWeaponPosition (WeaponID weapon)
    {
		// Grab data that always exists
		FixedSizeUniqueQueue<WeaponID> favouriteWeapons = Singleton<WeaponController>.instance.GetFavouriteWeapons();
		FixedSizeUniqueQueue<WeaponID> recentlyUsedWeapons = Singleton<WeaponController>.instance.GetRecentlyUsedWeapons();
		
		// Try finding the weapon using a cache
        FavouriteListItemScript weaponListItem = null;
		// On a cache miss a new item is built and cached.
		if(weaponListCache.ContainsKey(weapon))
        {
			weaponListItem = weaponListCache[weapon];
		} 
		else
        {
			GameObject prefab = (GameObject) Instantiate(listItemPrefab);
			weaponListItem = prefab.GetComponent<FavouriteListItemScript>();
			weaponListItem.Initialize(weapon);
			weaponListCache[weapon] = weaponListItem;
		}
		
		// Grab the weapon
        if(weaponListItem != null)
        {
            // Refreshes the highlight and star even if the weapon ends up not shown.
            weaponListItem.UpdateIcon();
            
            // Find where the weapon should go
            int newIndex = -1;
            
            // Check recent first, because that should be lower order
            if(recentlyUsedWeapons.Contains(weapon))
            {
                WeaponID[] recentWeapons = recentlyUsedWeapons.ToArray();
                for(int i = 0; i < recentlyUsedWeapons.Count; ++i)
                {
                    if(recentWeapons[i] == weapon)
                    {
                        // Recent weapons go after all favourites. With 3 favourites, recent index
                        // 1 becomes list index 4.
                        newIndex = i + favouriteWeapons.Count;
                        break;
                    }
                }
            }
            
            // Check favourites second, there should be overlap and favourites comes first
            if(favouriteWeapons.Contains(weapon))
            {
                WeaponID[] favWeapons = favouriteWeapons.ToArray();
                for(int i = 0; i < favouriteWeapons.Count; ++i)
                {
                    if(favWeapons[i] == weapon)
                    {						
                        // Runs after the recent check, so a weapon that is both a favourite and
                        // recent takes its favourite slot.
                        newIndex = i;
                        break;
                    }
                }
            }
            
            // If the weapon is valid, insert it into the ordered list
            if(newIndex >= 0)
            {
                // If the weapon is new, insert a new list item
                int oldIndex = fullWeaponList.IndexOf(weapon);
                // A weapon not yet shown is added at its slot.
                if(oldIndex < 0)
                {        
                    // Inject a new weapon list item
                    newIndex = Math.Min(newIndex, fullWeaponList.Count);
                    fullWeaponList.Insert(newIndex, weapon);
                    scrollList.InsertItem(weaponListItem.container, newIndex);
                    
                    // If the list gets too big, remove the end of the list
                    if(fullWeaponList.Count > 12)
                    {
                        WeaponID weaponToRemove = fullWeaponList[fullWeaponList.Count - 1];
                        fullWeaponList.RemoveAt(fullWeaponList.Count - 1);
                        // The new count is the index of the item just removed from fullWeaponList,
                        // so both lists stay in step.
                        scrollList.RemoveItem(fullWeaponList.Count, true);
                        weaponListCache.Remove(weaponToRemove);
                    }
                }
                // If the weapon already exists, we want to just move it to the new location
                else
                {
                    // Move the weapon to the correct space
                    fullWeaponList.Remove(weapon);
                    newIndex = Math.Min(newIndex, fullWeaponList.Count);
                    // The model list and the scroll list must stay in the same order, because list
                    // indices are used as scroll indices.
                    fullWeaponList.Insert(newIndex, weapon);
                    scrollList.RemoveItem(oldIndex, false);
                    scrollList.InsertItem(weaponListItem.container, newIndex);
                }
            }
            else
            {
                // If the weapon is cleared from the lists, remove it from the list
                int oldIndex = fullWeaponList.IndexOf(weapon);
                // A weapon that is in neither queue is removed from view and from the cache.
                if(oldIndex >= 0)
                {
                    fullWeaponList.Remove(weapon);
                    scrollList.RemoveItem(oldIndex, true);
                    weaponListCache.Remove(weapon);
                }
                else
                {
                    weaponListCache.Remove(weapon);
                    Destroy(weaponListItem.gameObject);
                }
            }
        }
	}

	private void PopulateFavouritesList ()
    {
		// Grab data that always exists
		FixedSizeUniqueQueue<WeaponID> favouriteWeapons = Singleton<WeaponController>.instance.GetFavouriteWeapons();
		FixedSizeUniqueQueue<WeaponID> recentlyUsedWeapons = Singleton<WeaponController>.instance.GetRecentlyUsedWeapons();
		
		// Clear list and re-add things
		scrollList.ClearList(true);
		
		fullWeaponList.Clear();
		
		// The panel now shares the saved list object, so later inserts and removals change what
		// FavouritesModel saves.
		fullWeaponList = Singleton<FavouritesModel>.instance.fullWeaponList;
		
		foreach(WeaponID weapon in fullWeaponList)
        {
            GameObject prefab = (GameObject) Instantiate(listItemPrefab);
            FavouriteListItemScript listItem = prefab.GetComponent<FavouriteListItemScript>();
            listItem.Initialize(weapon);
            weaponListCache[weapon] = listItem;
            // Items are added in saved order, which matches fullWeaponList index for index.
            scrollList.AddItem(prefab);
		}
	}
}
