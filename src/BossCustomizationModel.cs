/*
 * Loads the boss customization catalogue and its sprite layout in Start, then serves lookups by
 * category and id. Catalogue rows come from the "BossCustomizationInfo" info doc. Each row's Name
 * is resolved to its category's enum, so ids are enum integer values, and row order sets the menu
 * order. Layout entries are read from a JSON atlas description, with coordinates halved and the Y
 * axis flipped. Saved unlocks are per-category lists of ids, merged only while rows are parsed, so
 * LoadSaveDict has to run before Start for them to take effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class BossCustomizationModel : Singleton<BossCustomizationModel>, ISavable
{
	#region Variables
	/// <summary>
	/// Category to id to info, filled in Start. The indexer lookups below throw
	/// KeyNotFoundException for an unknown category or id.
	/// </summary>
	Dictionary<BossCustomizationCategory, Dictionary<int, BossCustomizationInfo>> allCustomizationInfo;
	/// <summary>
	/// Category to full frame key, extension included, to layout.
	/// </summary>
	Dictionary<BossCustomizationCategory, Dictionary<string, BossCustomizationLayout>> allCustomizationLayout;
	/// <summary>
	/// Ids per category in the order they first appear in the info doc; repeated ids are added
	/// once.
	/// </summary>
	Dictionary<BossCustomizationCategory, List<int>> customizationMenuOrder;
	/// <summary>
	/// Unlocked ids from the save. This stays null until LoadSaveDict finds data and is read only
	/// by LoadCustomizationInfo.
	/// </summary>
	Dictionary<BossCustomizationCategory, List<int>> allSavedCustomizations;
	#endregion

	#region Methods
	void Start()
	{
		// Every category-keyed dictionary, including the ones built in GetSaveDict and
		// LoadSaveDict, uses this same comparer.
		allCustomizationInfo = new Dictionary<BossCustomizationCategory, Dictionary<int, BossCustomizationInfo>>(Comparers.BossCustomizationCategoryComparer);
		customizationMenuOrder = new Dictionary<BossCustomizationCategory, List<int>>(Comparers.BossCustomizationCategoryComparer);
		allCustomizationLayout = new Dictionary<BossCustomizationCategory, Dictionary<string, BossCustomizationLayout>>(Comparers.BossCustomizationCategoryComparer);

		//Load our info - First Info, then Layout
		LoadCustomizationInfo();
		LoadCustomizationLayout();
	}

	void LoadCustomizationInfo()
	{
		InfoDoc theInfoDoc = InfoDocs.GetInfoDoc( "BossCustomizationInfo" );
		// A row is either added or skipped after logging an error. The first required cell that
		// fails to parse ends that row.
		foreach( InfoDocRow theRow in theInfoDoc )
		{
			//Get Strings first, verify objects later
			BossCustomizationCategory tCategory = BossCustomizationCategory.Skin;
			if (!theRow.TryGetCell<BossCustomizationCategory>("CategoryID", out tCategory))
			{
				Debug.LogError("CategoryID parsing failed at " + theRow.GetCell<string>("CategoryID") );
				continue;
			}

			string tName = null;
			if (!theRow.TryGetCell<string>("Name", out tName))
			{
				Debug.LogError("Customization Name parsing failed at " + theRow.GetCell<string>("Name") );
				continue;
			}

			//Verify names are correct
			object tEnum = GetCustomizationEnum(tCategory, tName);
			if (tEnum == null)
			{
				Debug.LogError("Customization Enum " + tName + " does not exist   theCategory:" + tCategory.ToString() );
				continue;
			}

			//Get our enum number
			int tEnumInt = 0;
			// The boxed enum is cast through the category's own enum type to get its integer
			// value, which becomes the id used everywhere else.
			switch (tCategory)
			{
				case BossCustomizationCategory.Beard:			tEnumInt = (int)((BeardID)tEnum); 		break;
				case BossCustomizationCategory.Clothes:		tEnumInt = (int)((ClothingID)tEnum); 		break;
				case BossCustomizationCategory.Eye:			tEnumInt = (int)((EyeID)tEnum); 		break;
				case BossCustomizationCategory.Glasses:		tEnumInt = (int)((GlassesID)tEnum); 	break;
				case BossCustomizationCategory.Hair:			tEnumInt = (int)((HairID)tEnum); 		break;
				case BossCustomizationCategory.Hat:			tEnumInt = (int)((HatID)tEnum); 		break;
				case BossCustomizationCategory.Mouth:			tEnumInt = (int)((MouthID)tEnum); 		break;
				case BossCustomizationCategory.Nose:			tEnumInt = (int)((NoseID)tEnum); 		break;
				case BossCustomizationCategory.Shoe:			tEnumInt = (int)((ShoeID)tEnum); 		break;
				case BossCustomizationCategory.Skin:			tEnumInt = (int)((SkinID)tEnum); 		break;
			}

			CustomizationUnlockType tUnlockType = CustomizationUnlockType.Free;
			if (!theRow.TryGetCell<CustomizationUnlockType>("UnlockType", out tUnlockType))
			{
				Debug.LogError("Unlock Type parsing failed at " + tName );
				continue;
			}

			int tUnlockPrice = 0;
			if (!theRow.TryGetCell<int>("UnlockCost", out tUnlockPrice))
			{
				Debug.LogError("Unlock Cost parsing failed at " + tName );
				continue;
			}
			
			int tUnlocked = 0;
			if (!theRow.TryGetCell<int>("Unlocked", out tUnlocked))
			{
				Debug.LogError("Unlocked parsing failed at " + tName );
				continue;
			}
			
			FaceBlemishID tFaceBlemishID = FaceBlemishID.None;
			// The return value is ignored, so a row without a usable blemish cell is still loaded.
			theRow.TryGetCell<FaceBlemishID>("FaceBlemishID", out tFaceBlemishID, false);

			//We have all the data we need, let's create our customization info
			if(allSavedCustomizations != null && allSavedCustomizations.ContainsKey(tCategory) && allSavedCustomizations[tCategory].Contains(tEnumInt))
			{
				// A saved unlock overrides the sheet but never relocks. Example: Hat id 3 has
				// Unlocked 0 in the sheet, but the save lists Hat [3], so the entry is created
				// unlocked.
				tUnlocked = 1;
			}
			// Only a value of exactly 1 counts as unlocked; 0, 2 or any other number gives a
			// locked entry.
			BossCustomizationInfo tCustomizationInfo = new BossCustomizationInfo(tCategory, tEnumInt, tUnlockType, tUnlockPrice, tUnlocked == 1, tFaceBlemishID);

			//Add it into our data structure
			if (!allCustomizationInfo.ContainsKey(tCategory))
				allCustomizationInfo.Add( tCategory, new Dictionary<int, BossCustomizationInfo>() );
			// If the same category and id appear twice, the first row is kept and later ones are
			// dropped.
			if (!allCustomizationInfo[tCategory].ContainsKey(tEnumInt))
				allCustomizationInfo[tCategory].Add( tEnumInt, tCustomizationInfo );

			if (!customizationMenuOrder.ContainsKey(tCategory))
				customizationMenuOrder.Add( tCategory, new List<int>() );
			if (!customizationMenuOrder[tCategory].Contains(tEnumInt))
				customizationMenuOrder[tCategory].Add( tEnumInt );
		}
	}

	public FaceBlemishID GetFaceBlemish(int iNoseID)
	{
		// Throws if the id has no Nose entry.
		return GetCustomizationInfo(BossCustomizationCategory.Nose, iNoseID).faceBlemishID;
	}

	public string GetCustomizationName(BossCustomizationCategory iCategory, int iCustomization)
	{
		string tName = string.Empty;

		// An unlisted category returns the empty string. An int with no defined enum member gives
		// its number as text, through Enum.ToString.
		switch (iCategory)
		{
		case BossCustomizationCategory.Beard:
			tName= ((BeardID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Clothes:
			tName= ((ClothingID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Eye:
			tName= ((EyeID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Glasses:
			tName= ((GlassesID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Hair:
			tName= ((HairID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Hat:
			tName= ((HatID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Mouth:
			tName= ((MouthID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Nose:
			tName= ((NoseID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Shoe:
			tName= ((ShoeID)iCustomization).ToString();
			break;
		case BossCustomizationCategory.Skin:
			tName= ((SkinID)iCustomization).ToString();
			break;
		}
			
		return tName;
	}

	void LoadCustomizationLayout()
	{
		string path = "Documents/BossCustomizationLayout";
		TextAsset jsonFile = (TextAsset)Resources.Load( path, typeof(TextAsset) );
		if (jsonFile == null)
			Debug.LogError("Can't load BossCustomizationLayout.json");
		// Each top-level key other than "meta" maps frame keys to objects holding "rotated",
		// "frame" {x,y,w,h} and "sourceSize" {w,h}.
		var dict = Json.Deserialize( jsonFile.ToString() ) as Dictionary<string, object>;
		foreach(KeyValuePair<string, object> kvp in dict)
		{
			if(kvp.Key != "meta")
			{
				Dictionary<string, object> kvpData = kvp.Value as Dictionary<string, object>;
				foreach(KeyValuePair<string, object> kvp2 in kvpData)
				{
					// The name is the key up to its first dot. Example: "Hat_Cowboy.png" gives
					// "Hat_Cowboy".
					string tName = kvp2.Key.Substring(0, kvp2.Key.IndexOf('.'));
					Dictionary<string, object> kvpFrames = kvp2.Value as Dictionary<string, object>;
					bool tRotated = (bool)kvpFrames["rotated"];
					Dictionary<string, object> tFrame = kvpFrames["frame"] as Dictionary<string, object>;
					Dictionary<string, object> tSourceSize = kvpFrames["sourceSize"] as Dictionary<string, object>;
					
					// Pixel values are halved with integer division. Example: an x of 301 gives
					// 150.
					int tX = Convert.ToInt32(tFrame["x"]) / 2;
					int tY = 0;
					int tW = Convert.ToInt32(tFrame["w"]) / 2;
					int tH = Convert.ToInt32(tFrame["h"]) / 2;
					if(!tRotated)
					{
						// Flips Y against a 2048-high atlas, subtracting the source height, then
						// halves it. Example: frame y 100 and source h 200 give (2048 - 100 - 200)
						// / 2 = 874.
						tY = (int)( (2048 - Convert.ToInt32(tFrame["y"]) - Convert.ToInt32(tSourceSize["h"])) / 2);
					}
					else
					{
						// Rotated frames subtract the source width instead of the height, and the
						// halved width and height are swapped.
						tY = (int)( (2048 - Convert.ToInt32(tFrame["y"]) - Convert.ToInt32(tSourceSize["w"])) / 2);

						// swap height and width
						int tTemp = tW;
						tW = tH;
						tH =tTemp;
					}
					
					Vector2 tPoint = new Vector2(tX, tY);
					Vector2 tSize = new Vector2(tW, tH);
					
					BossCustomizationLayout tLayout = new BossCustomizationLayout(tName, tPoint, tSize, tRotated);
					
					// The category is the prefix before the first underscore. Example:
					// "Hat_Cowboy" gives "Hat".
					string tCategory = tName.Substring(0, tName.IndexOf("_"));
					BossCustomizationCategory tComponentCategory = BossCustomizationCategory.Skin;
					// "FaceBlemishes" sprites are filed under Nose, and a prefix not listed here
					// falls through to the Skin default.
					switch (tCategory)
					{
					case "Beard":
						tComponentCategory = BossCustomizationCategory.Beard;
						break;
					case "Clothes":
						tComponentCategory = BossCustomizationCategory.Clothes;
						break;
					case "Eye":
						tComponentCategory = BossCustomizationCategory.Eye;
						break;
					case "FaceBlemishes":
						tComponentCategory = BossCustomizationCategory.Nose;
						break;
					case "Glasses":
						tComponentCategory = BossCustomizationCategory.Glasses;
						break;
					case "Hair":
						tComponentCategory = BossCustomizationCategory.Hair;
						break;
					case "Hat":
						tComponentCategory = BossCustomizationCategory.Hat;
						break;
					case "Mouth":
						tComponentCategory = BossCustomizationCategory.Mouth;
						break;
					case "Nose":
						tComponentCategory = BossCustomizationCategory.Nose;
						break;
					case "Shoe":
						tComponentCategory = BossCustomizationCategory.Shoe;
						break;
					case "Skin":
						tComponentCategory = BossCustomizationCategory.Skin;
						break;
					}
					
					if(!allCustomizationLayout.ContainsKey(tComponentCategory))
					{
						allCustomizationLayout.Add (tComponentCategory, new Dictionary<string, BossCustomizationLayout>());
					}
					// Keys use the full frame key with its extension, not tName. If the same key
					// appears under two top-level entries, Add throws ArgumentException.
					allCustomizationLayout[tComponentCategory].Add(kvp2.Key, tLayout);
				}
			}
		}
	}

	public SaveDict GetSaveDict()
	{
		SaveDict tSaveDict = new SaveDict();
		Dictionary<BossCustomizationCategory, List<int>> tAllSavedCustomizations = new Dictionary<BossCustomizationCategory, List<int>>(Comparers.BossCustomizationCategoryComparer);
		// Only unlocked ids are written, so a category with nothing unlocked is left out of the
		// save.
		foreach(KeyValuePair<BossCustomizationCategory, Dictionary<int, BossCustomizationInfo>> pair1 in allCustomizationInfo)
		{
			foreach(KeyValuePair<int, BossCustomizationInfo> pair2 in pair1.Value)
			{
				if(pair2.Value.isUnlocked)
				{
					if(!tAllSavedCustomizations.ContainsKey(pair1.Key))
					{
						tAllSavedCustomizations.Add(pair1.Key, new List<int>());
					}
					tAllSavedCustomizations[pair1.Key].Add (pair2.Key);
				}
			}
		}
		tSaveDict.Add("allSavedCustomizations", tAllSavedCustomizations);
		return tSaveDict;
	}

	public void LoadSaveDict(SaveDict iSaveDict)
	{
		allSavedCustomizations = iSaveDict.GetValueOrEmpty<Dictionary<BossCustomizationCategory, List<int>>>("allSavedCustomizations");
		if(allSavedCustomizations != null)
		{
			// Copies the loaded data into a new dictionary so its lookups use the category
			// comparer.
			allSavedCustomizations = new Dictionary<BossCustomizationCategory, List<int>>(allSavedCustomizations, Comparers.BossCustomizationCategoryComparer);
		}
	}

	public BossCustomizationInfo GetCustomizationInfo(BossCustomizationCategory iCategory, int iCustomization)
	{
		return allCustomizationInfo[iCategory][iCustomization];
	}

	public List<BossCustomizationInfo> GetAllCustomizationInfoFrom(BossCustomizationCategory iCategory)
	{
		List<BossCustomizationInfo> tList = new List<BossCustomizationInfo>();
		// Order follows dictionary enumeration; GetOrderedCustomizationInfoFrom gives the info
		// doc's row order.
		foreach(KeyValuePair<int, BossCustomizationInfo> pair in allCustomizationInfo[iCategory])
		{
			tList.Add( pair.Value );
		}
		return tList;
	}

	public List<BossCustomizationInfo> GetOrderedCustomizationInfoFrom(BossCustomizationCategory iCategory)
	{
		List<BossCustomizationInfo> tList = new List<BossCustomizationInfo>();
		// Throws if the category had no rows loaded.
		foreach(int id in customizationMenuOrder[iCategory])
		{
			tList.Add(allCustomizationInfo[iCategory][id]);
		}
		return tList;
	}

	public Dictionary<string, BossCustomizationLayout> GetLayoutsFor(BossCustomizationCategory iCategory)
	{
		// Throws KeyNotFoundException if the layout JSON had no sprites for this category.
		return allCustomizationLayout[iCategory];
	}

	public int GetTotalUnlockedCustomization()
	{
		int tTotalUnlockedCustomization = 0;
		// Counts unlocked entries across every category, the same ones GetSaveDict would write.
		foreach (KeyValuePair<BossCustomizationCategory, Dictionary<int, BossCustomizationInfo>> pair in allCustomizationInfo)
		{
			foreach (KeyValuePair<int, BossCustomizationInfo> pair2 in pair.Value)
			{
				if (pair2.Value.isUnlocked)
				{
					tTotalUnlockedCustomization++;
				}
			}
		}
		return tTotalUnlockedCustomization;
	}

	//For Info Documents
	object GetCustomizationEnum(BossCustomizationCategory iCategory, string iCustomization)
	{
		object tObject = null;
		// A category outside this switch returns null, which LoadCustomizationInfo treats the same
		// as an unknown name.
		switch (iCategory)
		{
			case BossCustomizationCategory.Beard:			tObject = Utils.GetEnum(typeof(BeardID), iCustomization); 		break;
			case BossCustomizationCategory.Clothes:		tObject = Utils.GetEnum(typeof(ClothingID), iCustomization); 		break;
			case BossCustomizationCategory.Eye:			tObject = Utils.GetEnum(typeof(EyeID), iCustomization); 		break;
			case BossCustomizationCategory.Glasses:		tObject = Utils.GetEnum(typeof(GlassesID), iCustomization); 	break;
			case BossCustomizationCategory.Hair:			tObject = Utils.GetEnum(typeof(HairID), iCustomization); 		break;
			case BossCustomizationCategory.Hat:			tObject = Utils.GetEnum(typeof(HatID), iCustomization); 		break;
			case BossCustomizationCategory.Mouth:			tObject = Utils.GetEnum(typeof(MouthID), iCustomization); 		break;
			case BossCustomizationCategory.Nose:			tObject = Utils.GetEnum(typeof(NoseID), iCustomization); 		break;
			case BossCustomizationCategory.Shoe:			tObject = Utils.GetEnum(typeof(ShoeID), iCustomization); 		break;
			case BossCustomizationCategory.Skin:			tObject = Utils.GetEnum(typeof(SkinID), iCustomization); 		break;
		}

		return tObject;
	}
	#endregion
}
