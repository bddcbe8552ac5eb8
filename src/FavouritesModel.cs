/*
 * Keeps the ordered favourites weapon list and saves and restores it through ISavable under the
 * key "favouriteWeaponList".
 */
using System.Collections.Generic;
using UnityEngine;

/* MODEL FOR FAVOURITE WEAPONS IN SHOP */
public class FavouritesModel : Singleton<FavouritesModel>,ISavable
{
    private bool initialized = false;
    public List<WeaponID> fullWeaponList { get; private set; }


    // Use this for initialization
    void Start ()
    {
        // Makes Start idempotent, so a later Unity call after LoadSaveDict does not replace the
        // loaded list.
        if (initialized)
        { return; }

        fullWeaponList = new List<WeaponID>();
        initialized = true;
    }

    public void LoadSaveDict(SaveDict iSaveDict)
    {
        // Loading can happen before Unity calls Start, so initialization is forced first.
        if (!initialized)
        {
            Start();
        }

        // Replaces the list object rather than filling the existing one.
        fullWeaponList = iSaveDict.GetValueOrEmpty<List<WeaponID>>("favouriteWeaponList");
    }

    public SaveDict GetSaveDict()
    {
        SaveDict saveDict = new SaveDict();

        saveDict.Add("favouriteWeaponList", fullWeaponList);

        return saveDict;
    }
}
