/*
 * Singleton that keeps narrator and tutorial progress. It holds a table of NarratorMessageInfo
 * keyed by ID, loaded from the "NarratorMessagesInfo" info document, plus one-time flags (intro,
 * bird game, favourites menu, reset button, multiplayer tutorial) and a list of weapons whose
 * assemble hype has been seen. Initialize runs once, from Awake or LoadSaveDict, whichever comes
 * first, so the table exists before saved counts are applied. GetSaveDict writes each message's
 * shown count under its ID name next to the flags, and LoadSaveDict reads them back, using
 * defaults for missing keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NarratorModel : Singleton<NarratorModel>, ISavable
{
	public void MarkIntroSequenceCompleted()
	{
		this.introSequenceCompleted = true;
	}

	public bool isIntroSequenceCompleted()
	{
		return this.introSequenceCompleted;
	}

	public void MarkBirdGamePlayed()
	{
		Debug.Log("Bird game marked!");
		this.hasPlayedBirdgame = true;
	}

	public bool HasPlayerPlayedBirdgame()
	{
		return this.hasPlayedBirdgame;
	}

	public void MarkFavMenuOpen()
	{
		this.hasOpenedFavMenu = true;
	}

	public bool HasOpenedFavMenu()
	{
		return this.hasOpenedFavMenu;
	}

	public void MarkResetButtonUsed()
	{
		this.hasUsedResetButton = true;
	}

	public bool HasUsedResetButton()
	{
		return this.hasUsedResetButton;
	}

	public void MarkHasDoneMultiplayerTutorial()
	{
		this.hasDoneMultiplayerTutorial = true;
	}

	public bool HasDoneMultiplayerTutorial()
	{
		return this.hasDoneMultiplayerTutorial;
	}

	protected override void Awake()
	{
		base.Awake();
		// The guard matters because a second Initialize would call Dictionary.Add with IDs already
		// present, and Add throws ArgumentException on duplicate keys.
		if (!this.narratorModelInitialized)
		{
			this.Initialize();
		}
	}

	public void Initialize()
	{
		// A row whose ID, type or max count fails to parse is logged and skipped. A duplicate ID
		// across rows would make Add throw.
		foreach (InfoDocRow infoDocRow in InfoDocs.GetInfoDoc("NarratorMessagesInfo"))
		{
			if (!infoDocRow.TryGetCell("NarratorMessageID", out NarratorMessageID narratorMessageID, true))
			{
				Debug.Log("message info parsing failed at " + infoDocRow.GetCell<string>("NarratorMessageID"));
			}
			else if (!infoDocRow.TryGetCell("NarratorMessageType", out NarratorMessageType narratorMessageType, true))
			{
				Debug.Log("message info parsing failed at " + infoDocRow.GetCell<string>("NarratorMessageType"));
			}
			else if (!infoDocRow.TryGetCell("MaxTimesCanShow", out int maxTimesCanShow, true))
			{
				Debug.Log("message info parsing failed at " + infoDocRow.GetCell<string>("MaxTimesCanShow"));
			}
			else
			{
				// Every message starts at zero shows; LoadSaveDict overwrites this with the saved
				// count.
				NarratorMessageInfo value = new NarratorMessageInfo(narratorMessageID, narratorMessageType, maxTimesCanShow, 0);
				this.allNarratorMessageInfo.Add(narratorMessageID, value);
			}
		}
		this.narratorModelInitialized = true;
	}

	public NarratorMessageInfo GetNarratorMessageInfo(NarratorMessageID iNarratorMessageID)
	{
		// A missing NONE ID only logs a warning, while any other missing ID logs an error. Both
		// cases return null, so callers must check for null.
		if (this.allNarratorMessageInfo.ContainsKey(iNarratorMessageID))
		{
			return this.allNarratorMessageInfo[iNarratorMessageID];
		}
		if (iNarratorMessageID != NarratorMessageID.NONE)
		{
			Debug.LogError("Cannot find boss:" + iNarratorMessageID + " in allNarratorMessageInfo.");
			return null;
		}
		Debug.LogWarning("Cannot find boss:" + iNarratorMessageID + " in allNarratorMessageInfo.");
		return null;
	}

	public bool CanPlayWeaponAssembleHype(WeaponID weaponID)
	{
		// Returns true until AssembleWeaponHypeSeen has recorded the weapon.
		return !this.coolGuyWeaponList.Contains(weaponID);
	}

	public void AssembleWeaponHypeSeen(WeaponID weaponID)
	{
		// The list does not check for duplicates, so recording the same weapon twice stores it
		// twice.
		this.coolGuyWeaponList.Add(weaponID);
	}

	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		foreach (KeyValuePair<NarratorMessageID, NarratorMessageInfo> keyValuePair in this.allNarratorMessageInfo)
		{
			// Keys are the enum names from ToString, the same keys LoadSaveDict reads back.
			saveDict.Add(keyValuePair.Key.ToString(), keyValuePair.Value.timesHasShown);
		}
		saveDict.Add("introSequenceCompleted", this.introSequenceCompleted);
		saveDict.Add("hasPlayedBirdgame", this.hasPlayedBirdgame);
		saveDict.Add("hasOpenedFavMenu", this.hasOpenedFavMenu);
		saveDict.Add("hasUsedResetButton", this.hasUsedResetButton);
		saveDict.Add("hasDoneMultiplayerTutorial", this.hasDoneMultiplayerTutorial);
		saveDict.Add("coolGuyWeaponList", this.coolGuyWeaponList);
		return saveDict;
	}

	public void LoadSaveDict(SaveDict saveDict)
	{
		// Initialize runs first so the table is filled; if a load came before Awake, the loop
		// below would otherwise find no messages and the saved counts would be dropped.
		if (!this.narratorModelInitialized)
		{
			this.Initialize();
		}
		this.introSequenceCompleted = saveDict.GetValueOrDefault("introSequenceCompleted", false);
		this.hasPlayedBirdgame = saveDict.GetValueOrDefault("hasPlayedBirdgame", false);
		this.hasOpenedFavMenu = saveDict.GetValueOrDefault("hasOpenedFavMenu", false);
		this.hasUsedResetButton = saveDict.GetValueOrDefault("hasUsedResetButton", false);
		this.hasDoneMultiplayerTutorial = saveDict.GetValueOrDefault("hasDoneMultiplayerTutorial", false);
		// A missing key keeps the current list rather than an empty one.
		this.coolGuyWeaponList = saveDict.GetValueOrDefault("coolGuyWeaponList", this.coolGuyWeaponList);
		// Only IDs in the current info document are restored. Saved counts for other IDs are
		// ignored, and IDs missing from the save drop back to 0.
		foreach (KeyValuePair<NarratorMessageID, NarratorMessageInfo> keyValuePair in this.allNarratorMessageInfo)
		{
			keyValuePair.Value.SetTimesHasShownBySaveFile(saveDict.GetValueOrDefault(keyValuePair.Key.ToString(), 0));
		}
	}

	/// <summary>
	/// Set at the end of Initialize; Awake and LoadSaveDict read it.
	/// </summary>
	private bool narratorModelInitialized;

	private bool introSequenceCompleted;

	private bool hasPlayedBirdgame;

	private bool hasOpenedFavMenu;

	private bool hasUsedResetButton;

	private bool hasDoneMultiplayerTutorial;

	private Dictionary<NarratorMessageID, NarratorMessageInfo> allNarratorMessageInfo = new Dictionary<NarratorMessageID, NarratorMessageInfo>();

	private List<WeaponID> coolGuyWeaponList = new List<WeaponID>();
}
