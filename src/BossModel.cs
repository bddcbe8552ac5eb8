/*
 * Holds boss dialogue lines, boss appearance and unlock data, and player-made custom bosses, and
 * keeps track of defeat progress. On Awake it subscribes to boss-kill events and then reads the
 * "BossText" and "BossInfo" tables into dictionaries. Text lookups pick a random line and pass it
 * through LocalizationModel. Save data is split in two. The primary dict carries defeated boss
 * IDs, the custom-boss count, the last boss and the kill total, while the secondary dict carries
 * the full custom-boss list. Defeat flags are reapplied whether the save is loaded before or after
 * the info table is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BossModel: Singleton<BossModel>, ISavable {
	/// <summary>
	/// Text keys for stage-specific boss lines. GetRandomBossStageText casts stage numbers straight
	/// into this enum, so each member must keep its position (None is 0, FinalBossJoe is 30).
	/// </summary>
	public enum StageTextID {
		None,
		Office,
		GameShop,
		Theatre,
		CampSite,
		MysticRuins,
		DinoJungle,
		Cemetary,
		PainChamber,
		HauntedMansion,
		FrozenCastle,
		FantasyForest,
		DragonLair,
		RaptureCity,
		PirateShipUnderwater,
		SuperHeroLab,
		SpaceClub,
		SpaceCasino,
		AlienShip,
		MineCraftFall,
		ThemePark,
		EightBitWorld,
		InsidePC,
		InsideMouth,
		Backyard,
		Limbo,
		CastleInTheSky,
		Inferno,
		BossFactory,
		GameStudio,
		FinalBossJoe,
	}

	/// <summary>
	/// Lines from the text table, grouped by key and frozen into arrays once loading ends. Stage
	/// and weapon lines live in the two dictionaries below instead.
	/// </summary>
	Dictionary<BossTextID, string[] > allBossText = new Dictionary<BossTextID, string[]>();
	Dictionary<StageTextID, string[] > allStageText = new Dictionary<StageTextID, string[]>();
	Dictionary<WeaponID, string[] > allWeaponText = new Dictionary<WeaponID, string[]>();

	/// <summary>
	/// Defeated IDs as read from the save, kept so LoadBossInfo can reapply them if the save
	/// arrived before the info table was built.
	/// </summary>
	List<BossID> defeatedBosses = new List<BossID>();
	/// <summary>
	/// Rebuilt by LoadBossInfo. GetSaveDict writes back the BossState of these entries, not the
	/// defeatedBosses list.
	/// </summary>
	Dictionary<BossID, BossInfo> allBossInfo = new Dictionary<BossID, BossInfo>();
	/// <summary>
	/// Custom bosses are addressed by their index in this list, which is the handle every custom
	/// Get and Set method takes.
	/// </summary>
	List<BossInfo> allCustomInfo = new List<BossInfo>();
	/// <summary>
	/// Custom-boss count from the primary save, used to create placeholder slots before the
	/// secondary save supplies the real list.
	/// </summary>
	int customBosses;

	//Save information
	public BossInfo lastBossInfo;
	/// <summary>
	/// Rises on every reported kill, including kills of IDs that have no info entry.
	/// </summary>
	public int bossKills { get; private set; }

	#region Unity Lifecycle
	/// <summary>
	/// GameController.instance is dereferenced here, so it must already exist when this Awake runs.
	/// The text table loads before the boss info table.
	/// </summary>
	protected override void Awake () {
		base.Awake();

		//Hook into events
		GameController.instance.BossKilledDelegate += RecordBossDefeat;

		LoadAllBossText();
		LoadBossInfo();
	}

	// Use this for initialization
	protected void Start () {
		
	}
	#endregion

	#region ISavable
	/// <summary>
	/// Rebuilds the defeated list from the live BossState of each loaded entry rather than from the
	/// defeatedBosses field, which this local shadows; null entries are skipped. Custom bosses
	/// contribute only their count here, while the list itself goes through GetSecondarySaveDict.
	/// </summary>
	public SaveDict GetSaveDict() {
		SaveDict dict = new SaveDict();

		List<BossID> defeatedBosses = new List<BossID>();
		foreach (KeyValuePair<BossID, BossInfo> kvp in allBossInfo) {
			if (kvp.Value != null && kvp.Value.bossState == BossState.Defeated) {
				defeatedBosses.Add(kvp.Key);
			}
		}
		dict.Add("defeatedBosses", defeatedBosses);
		dict.Add("customBosses", allCustomInfo.Count);
		dict.Add("lastBossInfo", lastBossInfo);

		dict.Add("bossKills", bossKills);

		return dict;
	}

	/// <summary>
	/// A missing key yields an empty list or the given default, so a fresh save loads as no
	/// defeats, no custom bosses and zero kills.
	/// </summary>
	public void LoadSaveDict(SaveDict saveDict) {
		defeatedBosses = saveDict.GetValueOrEmpty<List<BossID>>("defeatedBosses");
		// When the info table is not built yet, marking is skipped here and LoadBossInfo applies
		// defeatedBosses after it fills allBossInfo. IDs that have no entry are only logged.
		if (allBossInfo.Count != 0) {
			foreach (BossID bossID in defeatedBosses) {
				BossInfo bossInfo = GetBossInfo(bossID);
				if (bossInfo != null) {
					bossInfo.SetBossStateDefeated();
					Debug.Log("Boss " + bossID + " set to defeated from save.");
				} else {
					Debug.Log("Boss " + bossID + " defeated, but info does nto exist!");
				}
			}

		}
		customBosses = saveDict.GetValueOrDefault("customBosses",0);
		lastBossInfo = saveDict.GetValueOrDefault<BossInfo>("lastBossInfo",null);
		// Runs only while no custom list exists. It fills customBosses slots with one
		// default-looking BossInfo so counts and indexes line up until LoadSecondarySaveDict
		// supplies the list. Example: a saved count of 3 adds the same placeholder object three
		// times.
		if(allCustomInfo.Count == 0 && customBosses >0) {
			BossInfo tInfo = new BossInfo(BossID.Custom, 
				                           SkinID.White, ClothingID.JoeOffice,  ShoeID.JoeOffice,  
				                           BeardID.JoeOffice,  EyeID.JoeOffice,  HairID.JoeOffice,  NoseID.None,  FaceBlemishID.None,  HatID.None,  GlassesID.None,  MouthID.JoeOffice, 
				                           BossVoiceID.Default);
			for(int i = 0;i < customBosses;i++) {
				allCustomInfo.Add(tInfo);
			}
		}

		bossKills = saveDict.GetValueOrDefault<int>("bossKills", 0);
	}

	/// <summary>
	/// Secondary save holding the whole custom-boss list. AddCustomBoss writes this file directly.
	/// </summary>
	public SaveDict GetSecondarySaveDict() {
		SaveDict dict = new SaveDict();

		dict.Add("allCustomInfo",allCustomInfo);

		return dict;
	}

	/// <summary>
	/// An empty or missing list leaves the current list, including any placeholders, as it is. A
	/// non-empty list replaces it wholesale.
	/// </summary>
	public void LoadSecondarySaveDict(SaveDict saveDict) {
		List<BossInfo> customInfos = saveDict.GetValueOrEmpty<List<BossInfo>>("allCustomInfo");
		if(customInfos.Count >0) {
			allCustomInfo = customInfos;
		}
	}
	#endregion 

	#region LoadBossText
	/// <summary>
	/// Parses the BossText table in one pass. Each row needs a BossTextID and a TextEnglish cell,
	/// otherwise it is logged and skipped. Stage and Weapon rows also need a SecondaryKey, parsed
	/// as StageTextID or WeaponID, and go to their own dictionaries. All other rows group under
	/// their BossTextID. Repeated keys accumulate, so three rows for one key become a three-line
	/// array.
	/// </summary>
	void LoadAllBossText () {
		// Base boss text
		Dictionary<BossTextID, List<string> > tempBossTexts = new Dictionary<BossTextID, List<string>>();
		Dictionary<StageTextID, List<string> > tempStageTexts = new Dictionary<StageTextID, List<string>>();
		Dictionary<WeaponID, List<string> > tempWeaponTexts = new Dictionary<WeaponID, List<string>>();

		InfoDoc bossTextInfoDoc = InfoDocs.GetInfoDoc("BossText");
		foreach(InfoDocRow infoRow in bossTextInfoDoc) {
			BossTextID bossTextID;
			if (!infoRow.TryGetCell("BossTextID", out bossTextID, true)) {
				Debug.LogError("BossTextID parsing failed at " + infoRow.GetCell<string>("BossTextID")); continue;}

			string textEnglish;
			if (!infoRow.TryGetCell("TextEnglish", out textEnglish, true)) {
				Debug.LogError("TextEnglish parsing failed at " + bossTextID.ToString()); continue;}

			if(bossTextID == BossTextID.Stage) {
				StageTextID stageTextID;
				if (!infoRow.TryGetCell("SecondaryKey", out stageTextID, true)) {
					string errorText = " parse error";
					// Reads the same cell again as plain text only so the log can show the
					// unparsable value.
					infoRow.TryGetCell("SecondaryKey", out errorText, true);
					Debug.LogError("StageTextID parsing failed at " + bossTextID.ToString() + " : "+errorText); continue;}

				if (!tempStageTexts.ContainsKey(stageTextID)) {
					tempStageTexts.Add(stageTextID, new List<string>());
				}

				tempStageTexts[stageTextID].Add(textEnglish);
			} else if(bossTextID == BossTextID.Weapon) {
				WeaponID weaponID;
				if (!infoRow.TryGetCell("SecondaryKey", out weaponID, true)) {
					Debug.LogError("WeaponID parsing failed at " + bossTextID.ToString()); continue;}
				
				if (!tempWeaponTexts.ContainsKey(weaponID)) {
					tempWeaponTexts.Add(weaponID, new List<string>());
				}
				
				tempWeaponTexts[weaponID].Add(textEnglish);
			} else {
				if (!tempBossTexts.ContainsKey(bossTextID)) {
					tempBossTexts.Add(bossTextID, new List<string>());
				}

				tempBossTexts[bossTextID].Add(textEnglish);
			}
		}

		// Lists become arrays here. Dictionary.Add throws on a key that is already present, so
		// these dictionaries must be empty when this runs.
		foreach (KeyValuePair<BossTextID, List<string> > kvp in tempBossTexts) {
			allBossText.Add(kvp.Key, kvp.Value.ToArray());
		}
		foreach (KeyValuePair<StageTextID, List<string> > kvp in tempStageTexts) {
			allStageText.Add(kvp.Key, kvp.Value.ToArray());
		}
		foreach (KeyValuePair<WeaponID, List<string> > kvp in tempWeaponTexts) {
			allWeaponText.Add(kvp.Key, kvp.Value.ToArray());
		}
	}
	//Retrieves boss text
	public string GetRandomBossText (BossTextID bossTextID) {
		// Stage and Weapon lines are stored elsewhere and need a second key, so they are refused
		// with an empty string. Any key that had no rows is refused the same way.
		if (bossTextID == BossTextID.Stage) {
			Debug.LogWarning("Don't use  GetRandomBossText for Stage, use GetRandomBossStageText");
			return string.Empty;
		} else if(bossTextID == BossTextID.Weapon) {
			Debug.LogWarning("Don't use  GetRandomBossText for Weapon, use GetRandomBossWeaponText");
			return string.Empty;
		} else if (!allBossText.ContainsKey(bossTextID)) {
			Debug.LogWarning("Key " + bossTextID + " not found in allBossText");
			return string.Empty;
		}

		string[] bossTextOptions = allBossText[bossTextID];
		// With int bounds, Random.Range excludes the maximum, so the pick falls between 0 and
		// Length-1. Arrays are never empty because a key is created only together with its first
		// row.
		string englishText = bossTextOptions[UnityEngine.Random.Range(0, bossTextOptions.Length)];

		// Lines are stored in English, and the English text is passed to LocalizationModel at
		// lookup time to get the shown string.
		string localizedText = Singleton<LocalizationModel>.instance.GetLocalizedString(englishText);

		return localizedText;
	}

	/// <summary>
	/// Follows the same pick-and-localize steps as GetRandomBossText, keyed by weapon. An unknown
	/// weapon gives an empty string.
	/// </summary>
	public string GetRandomBossWeaponText (WeaponID weaponID) {
		if (!allWeaponText.ContainsKey(weaponID)) {
			Debug.LogWarning("Key " + weaponID + " not found in allWeaponText");
			return string.Empty;
		}

		string[] bossTextOptions = allWeaponText[weaponID];
		string englishText = bossTextOptions[UnityEngine.Random.Range(0, bossTextOptions.Length)];
		
		string localizedText = Singleton<LocalizationModel>.instance.GetLocalizedString(englishText);
		
		return localizedText;
	}

	//Retrieves boss text for a specific stage
	public string GetRandomBossStageText (StageID stageID) {
		StageTextID key = StageTextID.None;

		// Stage numbers above 30 fold back onto the 1–30 range of StageTextID by a single
		// subtraction of 30, so two stage numbers share one text set. Example: stage value 35
		// becomes 5, MysticRuins, while 12 stays DragonLair. A value that still lands outside the
		// enum finds no key and returns empty.
		int id = (int)stageID;
		if (id > 30)
			id = id-30;
		key = (StageTextID)id;

		if (!allStageText.ContainsKey(key)) {
			Debug.LogWarning("Key " + stageID + " not found in allStageText");
			return string.Empty;
		}

		string[] stageTextOptions = allStageText[key];
		string englishText = stageTextOptions[UnityEngine.Random.Range(0, stageTextOptions.Length)];
		
		string localizedText = Singleton<LocalizationModel>.instance.GetLocalizedString(englishText);
		
		return localizedText;
	}
	#endregion

	#region LoadBossInfo
	/// <summary>
	/// Builds allBossInfo from the BossInfo table. Every column from BossID to RewardCount3 must
	/// parse; the first failure logs and skips the whole row, so that boss is absent and lookups
	/// return null for it. Each entry carries appearance IDs, a voice, an unlock rule with its ID
	/// and count, and three reward slots of type, part and count.
	/// </summary>
	void LoadBossInfo () {
		// Replaces the dictionary, so defeated flags set on earlier entries are lost until the
		// loop at the end reapplies defeatedBosses.
		allBossInfo = new Dictionary<BossID, BossInfo>();

		InfoDoc infoDoc = InfoDocs.GetInfoDoc("BossInfo");
		foreach(InfoDocRow infoRow in infoDoc) {
			
			// Base Info
			BossID bossID;
			if (!infoRow.TryGetCell("BossID", out bossID, true)) {
				Debug.LogError("BossID parsing failed at " + infoRow.GetCell<string>("BossID")); continue;}
			
			SkinID skinID;
			if (!infoRow.TryGetCell("SkinID", out skinID, true)) {
				Debug.LogError("SkinID parsing failed at " + bossID.ToString()); Debug.LogError(infoRow.GetCell<string>("SkinID")); continue;}
			
			ClothingID clothingID;
			if (!infoRow.TryGetCell("ClothingID", out clothingID, true)) {
				Debug.LogError("ClothingID parsing failed at " + bossID.ToString()); continue;}
			
			ShoeID shoeID;
			if (!infoRow.TryGetCell("ShoeID", out shoeID, true)) {
				Debug.LogError("ShoeID parsing failed at " + bossID.ToString()); continue;}
			
			BeardID beardID;
			if (!infoRow.TryGetCell("BeardID", out beardID, true)) {
				Debug.LogError("BeardID parsing failed at " + bossID.ToString()); continue;}
			
			EyeID eyeID;
			if (!infoRow.TryGetCell("EyeID", out eyeID, true)) {
				Debug.LogError("EyeID parsing failed at " + bossID.ToString()); continue;}
			
			HairID hairID;
			if (!infoRow.TryGetCell("HairID", out hairID, true)) {
				Debug.LogError("HairID parsing failed at " + bossID.ToString()); continue;}
			
			NoseID noseID;
			if (!infoRow.TryGetCell("NoseID", out noseID, true)) {
				Debug.LogError("NoseID parsing failed at " + bossID.ToString()); continue;}
			
			FaceBlemishID faceBlemishID;
			if (!infoRow.TryGetCell("FaceBlemishID", out faceBlemishID, true)) {
				Debug.LogError("faceBlemishID parsing failed at " + bossID.ToString()); continue;}
			
			HatID hatID;
			if (!infoRow.TryGetCell("HatID", out hatID, true)) {
				Debug.LogError("HatID parsing failed at " + bossID.ToString()); continue;}
			
			GlassesID glassesID;
			if (!infoRow.TryGetCell("GlassesID", out glassesID, true)) {
				Debug.LogError("GlassesID parsing failed at " + bossID.ToString()); continue;}

			MouthID mouthID;
			if (!infoRow.TryGetCell("MouthID", out mouthID, true)) {
				Debug.LogError("MouthID parsing failed at " + bossID.ToString()); continue;}

			BossVoiceID bossVoiceID;
			if (!infoRow.TryGetCell("BossVoiceID", out bossVoiceID, true)) {
				Debug.LogError("BossVoiceID parsing failed at " + bossID.ToString()); continue;}

			// Unlocking Info
			BossUnlockRequirement bossRequirement;
			if (!infoRow.TryGetCell("BossUnlockRequirement", out bossRequirement, true)) {
				Debug.LogError("BossUnlockRequirement parsing failed at " + bossID.ToString()); continue;}

			string unlockID;
			if (!infoRow.TryGetCell("UnlockID", out unlockID, true)) {
				Debug.LogError("UnlockID parsing failed at " + bossID.ToString()); continue;}
			
			int unlockCount;
			if (!infoRow.TryGetCell("UnlockCount", out unlockCount, true)) {
				Debug.LogError("UnlockCount parsing failed at " + bossID.ToString()); continue;}
			
			// Parts Rewards
			BossRewardType rewardType1;
			if (!infoRow.TryGetCell("RewardType1", out rewardType1, true)) {
				Debug.LogError("rewardType1 parsing failed at " + bossID.ToString()); continue;}
			WeaponPartID part1;
			if (!infoRow.TryGetCell("RewardID1", out part1, true)) {
				Debug.LogError("RewardID1 parsing failed at " + bossID.ToString()); continue;}
			int partCount1;
			if (!infoRow.TryGetCell("RewardCount1", out partCount1, true)) {
				Debug.LogError("RewardCount1 parsing failed at " + bossID.ToString()); continue;}
			
			BossRewardType rewardType2;
			if (!infoRow.TryGetCell("RewardType2", out rewardType2, true)) {
				Debug.LogError("rewardType2 parsing failed at " + bossID.ToString()); continue;}
			WeaponPartID part2;
			if (!infoRow.TryGetCell("RewardID2", out part2, true)) {
				Debug.LogError("RewardID2 parsing failed at " + bossID.ToString()); continue;}
			int partCount2;
			if (!infoRow.TryGetCell("RewardCount2", out partCount2, true)) {
				Debug.LogError("RewardCount2 parsing failed at " + bossID.ToString()); continue;}
			
			BossRewardType rewardType3;
			if (!infoRow.TryGetCell("RewardType3", out rewardType3, true)) {
				Debug.LogError("rewardType3 parsing failed at " + bossID.ToString()); continue;}
			WeaponPartID part3;
			if (!infoRow.TryGetCell("RewardID3", out part3, true)) {
				Debug.LogError("RewardID3 parsing failed at " + bossID.ToString()); continue;}
			int partCount3;
			if (!infoRow.TryGetCell("RewardCount3", out partCount3, true)) {
				Debug.LogError("RewardCount3 parsing failed at " + bossID.ToString()); continue;}
			
			BossInfo bossInfo = new BossInfo(bossID, skinID, clothingID, shoeID, beardID, eyeID, hairID, noseID, faceBlemishID, hatID, glassesID, mouthID, bossVoiceID, 
				bossRequirement, unlockID, unlockCount, rewardType1, part1, partCount1, rewardType2, part2, partCount2, rewardType3, part3, partCount3);

			// A repeated BossID throws here, since Dictionary.Add rejects duplicate keys.
			allBossInfo.Add(bossID, bossInfo);
		}
		// Covers the case where LoadSaveDict ran first and could not mark anything because the
		// table was still empty.
		if (defeatedBosses.Count > 0)
		{
			// Reset saved boss states according to save file
			foreach (BossID bossID in defeatedBosses)
			{
				BossInfo bossInfo = GetBossInfo(bossID);
				if (bossInfo != null)
				{
					bossInfo.SetBossStateDefeated();
				}
			}
			
		}
	}
	#endregion

	#region GetInfos
	/// <summary>
	/// Bound to the kill event in Awake. It marks the boss defeated when it has an entry, and the
	/// kill counter rises either way.
	/// </summary>
	public void RecordBossDefeat (BossID bossID) {
		BossInfo gotInfo = GetBossInfo(bossID);
		if (gotInfo != null) {
			gotInfo.SetBossStateDefeated();
		}

		bossKills++;
	}

	/// <summary>
	/// An ID with no table row reports Unlocked instead of failing.
	/// </summary>
	public BossState GetBossState (BossID bossID) {
		BossInfo bossInfo = GetBossInfo(bossID);
		if (bossInfo != null) {
			return bossInfo.bossState;
		}

		//Return default value if no info
		return BossState.Unlocked;
	}
		


	/// <summary>
	/// Returns null, not an exception, for IDs without a row. The callers in this class check for
	/// null.
	/// </summary>
	public BossInfo GetBossInfo (BossID bossID) {
		if (!allBossInfo.ContainsKey(bossID)) {
			return null;
		}
		
		return allBossInfo[bossID];
	}

	public int GetCustomBossCount () {
		return allCustomInfo.Count;
	}

	/// <summary>
	/// Returns the live list, so a caller's changes alter what the secondary save writes.
	/// </summary>
	public List<BossInfo> GetCustomBosses() {
		return allCustomInfo;
	}

	/// <summary>
	/// An index past the end yields null.
	/// </summary>
	public BossInfo GetCustomBoss (int iIndex) {
		if(allCustomInfo.Count >iIndex) {
			return allCustomInfo[iIndex];
		}

		//Return default value if no info
		return null;
	}

	/// <summary>
	/// The Set methods only touch slots that exist. An index past the end logs an error and changes
	/// nothing, so a slot must be added with AddCustomBoss first.
	/// </summary>
	public void SetCustomInfo (int iIndex, BossInfo iBoss) {
		if(allCustomInfo.Count >iIndex) {
			allCustomInfo[iIndex] = iBoss;
		} else {
			Debug.LogError("Can't set What is not there");
		}
	}

	/// <summary>
	/// Changes the stored BossInfo in place rather than replacing the slot.
	/// </summary>
	public void SetCustomInfosCustomization (int iIndex, BossCustomizationCategory iCategory, int iCustomization) {
		if(allCustomInfo.Count >iIndex) {
			allCustomInfo[iIndex].SetCustomization(iCategory, iCustomization);
		} else {
			Debug.LogError("Can't set What is not there");
		}
	}
	public void SetCustomVoice (int iIndex, int iVoice) {
		if(allCustomInfo.Count >iIndex) {
			allCustomInfo[iIndex].SetVoice(iVoice);
		} else {
			Debug.LogError("Can't set What is not there");
		}
	}

	public void SetCustomName (int iIndex, string iName) {
		if(allCustomInfo.Count >iIndex) {
			allCustomInfo[iIndex].SetName(iName);
		} else {
			Debug.LogError("Can't set What is not there");
		}
	}
	/// <summary>
	/// Appends the boss and writes the secondary save file at once, so a new custom boss persists
	/// without waiting for a primary save.
	/// </summary>
	public void AddCustomBoss (BossInfo iInfo) {
		allCustomInfo.Add(iInfo);
		SaveModel.instance.WriteSecondarySaveFile();
	}
	#endregion
}
