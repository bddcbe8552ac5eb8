/*
 * Holds app-wide options and build flags and saves a subset of them through GetSaveDict and
 * LoadSaveDict. Loading writes the saved game state into GameController.lastGameState, reacts to a
 * version change and settles the dev flag. GameLoaded then schedules a blood colour check three
 * seconds later. Static members expose the app version, device type, iPad detection and a cached
 * shader lookup.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class GameModel : Singleton<GameModel>, ISavable
{ 

	public bool isDev;
	public bool gameLoaded;
	public bool firstPurchaseMsgShown = true;

	public SoundLevel mainSoundLevel;
	public SoundLevel bossSoundLevel;

	public tk2dSpriteCollectionData whitePixelCollection;

	public static bool isTestMode;
	public static bool isBetaBuild;
	public static bool isAmazonAppStore;
	public static bool isWeaponBalanceMode;
	public static bool canDoFading;
	public static bool useAssetBundles;

	public float bossVoiceVolume = 1.0f;

	public bool bossChatOn = true;
    public bool showVideoAdds = true;

	/// <summary>
	/// Keeps the first two dot-separated parts of appVersion: "1.1.13" gives "1.1". The version
	/// needs at least one dot, or indexing fails.
	/// </summary>
	public static string mayorAppVersion
	{
		get
        {
            string[] version = appVersion.Split('.');

            return version[0] + "." + version[1];
		}
	}

	public BloodID optionBloodID {get; private set;}

	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		GameState saveState = GameController.instance.currentGameState;
		// A save made during a battle sequence or crown battle records Map, so reloading does not
		// resume mid-battle.
		if( saveState == GameState.InGame 
		    && (BossBattleController.instance.isDoingBattleSequence 
		    || CrownBossController.instance.isCrownBattle)) {
			saveState = GameState.Map;
		}
		saveDict.Add("lastGameState", saveState);
		saveDict.Add("bossChatOn", bossChatOn);
		saveDict.Add("mainSoundLevel", mainSoundLevel);
		saveDict.Add("bossSoundLevel", bossSoundLevel);
		saveDict.Add("lastSavedVersion", appVersion);
		saveDict.Add("isDev", isDev);
		saveDict.Add("bloodID", optionBloodID);
        saveDict.Add("showVideoAdds", showVideoAdds);

		return saveDict;
	}
	
	public void LoadSaveDict(SaveDict saveDict)
	{
		// Each key falls back to a default when absent, so older saves load with defaults.
		GameController.instance.lastGameState = saveDict.GetValueOrDefault<GameState>("lastGameState", GameState.Map);
		bossChatOn = saveDict.GetValueOrDefault<bool>("bossChatOn", true);
		mainSoundLevel = saveDict.GetValueOrDefault<SoundLevel>("mainSoundLevel", SoundLevel.Medium);
		bossSoundLevel = saveDict.GetValueOrDefault<SoundLevel>("bossSoundLevel", SoundLevel.Medium);
		// A missing version defaults to the current one, so CheckVersion sees no update.
		CheckVersion( saveDict.GetValueOrDefault<string>("lastSavedVersion", appVersion) );
		CheckIsDev( saveDict.GetValueOrDefault<bool>("isDev", isDev) );
		optionBloodID = saveDict.GetValueOrDefault<BloodID>("bloodID", optionBloodID);
        showVideoAdds = saveDict.GetValueOrDefault<bool>("showVideoAdds", true);
	}

	private void CheckVersion(string lastSavedVersion)
	{
		if(!lastSavedVersion.Equals(appVersion))
		{
			Debug.Log("Player just updated from " + lastSavedVersion + " to " + appVersion + ".");

			// Only an update to 1.0.6 starts the coroutine, which waits one frame before checking
			// assembled weapons on iOS.
			if (appVersion.Equals("1.0.6"))
			{
				StartCoroutine("CheckNotificationsSoon");
			}
		}
	}

	private IEnumerator CheckNotificationsSoon()
	{
		yield return null;

		if (WeaponModel.instance.totalAssembleWeaponCount > 2 && deviceType == DeviceType.iOS)
		{
			PanelModel.instance.CreateNewWeaponNotificationPanel();
		}
	}

	private void CheckIsDev(bool iIsDev)
	{
		isDev = iIsDev;
		// Test mode forces isDev to true whatever the save says.
		if (isDev == false && isTestMode)
		{
			isDev = true;
		}
		
		if (isTestMode) Debug.Log("GH: is dev:" + isDev);
	}
	
	public void GameLoaded(bool iIsNewGame)
	{
		if( iIsNewGame )
		{
			Debug.Log("GH: is new game!!");
		}

		// Called by name via Invoke, so a rename silently breaks it.
		Invoke("SetBloodInReview", 3f);
		
		gameLoaded = true;
	}
	
	private void SetBloodInReview()
	{
		// Switches black blood to red only outside review and at player level 3 or below.
		if(ServerVarsModel.inReview == false && PlayerModel.instance.level <= 3 && optionBloodID == BloodID.Black)
		{
			SetOptionBloodID( BloodID.Red );
		}
	}
	
	public void SetOptionBloodID(BloodID newBloodID)
	{
		optionBloodID = newBloodID;
	}
	
	public void SetMainSoundLevel(SoundLevel soundLevel)
	{
		GameModel.instance.mainSoundLevel = soundLevel;
		AudioController.instance.SetSoundsLevel( soundLevel );
	}

	public void SetBossSoundLevel(SoundLevel soundLevel)
	{
		GameModel.instance.bossSoundLevel = soundLevel;
		AudioController.instance.SetPlayerSoundLevel( soundLevel );
	}

	static Shader LWFShader;
	public static Shader GetLWFShader()
	{
		// The shader lookup runs once, then the result is cached.
		if (LWFShader == null)
		{
			LWFShader = Shader.Find("LWF");
		}

		return LWFShader;
	}

	/// <summary>
	/// With a HUD, returns true for iOS at aspect 1.4133334 or less. A 4:3 screen (1.333) qualifies
	/// and 16:9 does not. Without a HUD it compares the HUD Camera object's aspect with 4/3 and
	/// ignores the device type.
	/// </summary>
	public static bool IsIPad()
	{
		if (HUD.instance != null)
		{
			return ( HUD.GetAspectRatio() <= 1.4133334f && deviceType == DeviceType.iOS );
		}
		return ( GameObject.Find("HUD Camera").GetComponent<Camera>().aspect <= 4f/3f );
	}

	public static string bundleIdentifier = "com.gartatro.beattheboss4";
	public static int bundleVersion = 27;
	public static string appVersion = "1.1.13";
	
	public static DeviceType deviceType = DeviceType.android; //android by default, for safety.
}
