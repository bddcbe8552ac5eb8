/*
 * Builds, from the WeaponCustomizationInfo table, one info object per customization and a
 * per-category list ordered by unlock level, and saves or restores which customizations are
 * unlocked. Start and LoadSaveDict share the initialized flag, so the table is built once,
 * whichever of them runs first. The other methods assume the table has been built.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponCustomizationModel : Singleton<WeaponCustomizationModel>, ISavable
{
	public Dictionary<WeaponCustomizationID, WeaponCustomizationInfo> allCustomizationInfo { get; private set; }
	public Dictionary<WeaponCustomizationCategory, List<WeaponCustomizationID>> customizationMenuOrder { get; private set; }

	private bool initialized= false;

	private void Start()
	{
		if(initialized)
		{
			return;
		}
		
		allCustomizationInfo = new Dictionary<WeaponCustomizationID, WeaponCustomizationInfo>(Comparers.WeaponCustomizationIDComparer);
		customizationMenuOrder = new Dictionary<WeaponCustomizationCategory, List<WeaponCustomizationID>>(Comparers.WeaponCustomizationCategoryComparer);
		
		LoadCustomizationInfo();

		initialized = true;
	}
	
	private void LoadCustomizationInfo()
	{
		// Rows that fail SkinID, Category or UnlockType are logged and skipped. Cost,
		// LevelToUnlock and IsSeventeenPlus are optional, and their parse results are ignored. A
		// repeated SkinID makes Dictionary.Add throw.
		InfoDoc doc = InfoDocs.GetInfoDoc("WeaponCustomizationInfo");
		
		foreach (InfoDocRow row in doc)
		{
			WeaponCustomizationID iCustomizationID;

			if (!row.TryGetCell<WeaponCustomizationID>("SkinID", out iCustomizationID, true))
			{
				Debug.LogError("WeaponCustomizationID parsing failed at " + row.GetCell<string>("SkinID"));
				continue;
			}
			
			WeaponCustomizationCategory categoryID;
			if (!row.TryGetCell<WeaponCustomizationCategory>("Category", out categoryID, true))
			{
				Debug.LogError("WeaponCustomizationCategory parsing failed at " + row.GetCell<string>("Category"));
				continue;
			}
			
			CustomizationUnlockType unlockType;
			if (!row.TryGetCell<CustomizationUnlockType>("UnlockType", out unlockType, true))
			{
				Debug.LogError("CustomizationUnlockType parsing failed at " + row.GetCell<string>("UnlockType"));
				continue;
			}
			
			int iUnlockPrice;
			row.TryGetCell<int>("Cost", out iUnlockPrice, true);

			int iLevelToUnlock;
			row.TryGetCell<int>("LevelToUnlock", out iLevelToUnlock, true);
			
			bool isSeventeenPlus;
			row.TryGetCell<bool>("IsSeventeenPlus", out isSeventeenPlus, true);
			
			WeaponCustomizationInfo customInfo = new WeaponCustomizationInfo(categoryID, iCustomizationID, unlockType, iUnlockPrice, iLevelToUnlock, isSeventeenPlus);
			
			allCustomizationInfo.Add(iCustomizationID, customInfo);
		}
		
		// Only these four categories get lists; an entry with any other category makes the lookup
		// below throw.
		customizationMenuOrder.Add(WeaponCustomizationCategory.Category0, new List<WeaponCustomizationID>());
		customizationMenuOrder.Add(WeaponCustomizationCategory.Category1, new List<WeaponCustomizationID>());
		customizationMenuOrder.Add(WeaponCustomizationCategory.Category2, new List<WeaponCustomizationID>());
		customizationMenuOrder.Add(WeaponCustomizationCategory.Category3, new List<WeaponCustomizationID>());
		
		// Insertion sort by levelToUnlock: each item goes before the first entry with a strictly
		// higher level, so equal levels keep dictionary enumeration order. Example: with levels
		// [1, 5, 5], a new 3 gives [1, 3, 5, 5] and a new 5 goes last.
		foreach (var item in allCustomizationInfo)
		{
			List<WeaponCustomizationID> categoryList = customizationMenuOrder[item.Value.categoryID];
			bool isItemAdded = false;
			
			for (int i = 0; i < categoryList.Count; i++) 
			{
				if (item.Value.levelToUnlock < allCustomizationInfo[categoryList[i]].levelToUnlock)
				{
					categoryList.Insert(i, item.Key);
					isItemAdded = true;
					break;
				}
			}
			
			if (!isItemAdded)
			{
				categoryList.Add(item.Key);
			}
		}
	}
	
	/// <summary>
	/// Each value in the save is read as an id and unlocked. Ids absent from the save keep their
	/// current state, since nothing here locks. A saved id missing from the table makes the indexer
	/// throw.
	/// </summary>
	public void LoadSaveDict(SaveDict iSaveDict)
	{
		if(!initialized)
		{
			Start();	
		}
		
		foreach (var item in iSaveDict) 
		{
			WeaponCustomizationID iCustomizationID = iSaveDict.GetValueOrEmpty<WeaponCustomizationID>(item.Key);

			if(iCustomizationID != WeaponCustomizationID.None)
			{
				allCustomizationInfo[iCustomizationID].SetToUnlocked();	
			}
		}
	}
	
	/// <summary>
	/// Writes one entry per unlocked customization, with the id name as both key and value.
	/// </summary>
	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		
		foreach (var item in allCustomizationInfo) 
		{
			if(item.Value.isUnlocked)
			{
				saveDict.Add(item.Key.ToString(), item.Key.ToString());	
			}
		}
		return saveDict;
	}
	
	public int GetTotalUnlocked()
	{
		int amount = 0;

		foreach (var item in allCustomizationInfo) 
		{
			if(item.Value.isUnlocked)
			{
				amount++;
			}
		}
		
		return amount;
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for an id that is not in the table.
	/// </summary>
	public WeaponCustomizationInfo GetCustomizationInfo(WeaponCustomizationID iCustomization)
	{
		return allCustomizationInfo[iCustomization];
	}
	
	/// <summary>
	/// Returns the infos in menu order. The list is new on each call, but the info objects in it
	/// are shared.
	/// </summary>
	public List<WeaponCustomizationInfo> GetAllCustomizationInfoFrom(WeaponCustomizationCategory iCategory)
	{
		List<WeaponCustomizationInfo> list = new List<WeaponCustomizationInfo>();
		
		foreach (var item in customizationMenuOrder[iCategory]) 
		{
			list.Add(allCustomizationInfo[item]);
		}
		
		return list;
	}
}
