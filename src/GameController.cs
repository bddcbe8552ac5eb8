/*
 * Runs game startup and app lifetime as a singleton. Awake fixes the frame rate, screen sleep and
 * camera sizes, loads both save files and picks lastGameState. Start uses that state to load
 * Stage1 with the intro, the last map, or the last stage and boss. Start also builds the render
 * textures the main and mask cameras draw into, syncs player totals with the server and starts
 * periodic saving. The public Action fields are events for other code; within this class only
 * GameStateUpdatedDelegate is invoked. Pausing or quitting writes both save files; pausing also
 * schedules local notifications, which resuming clears.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class GameController : Singleton<GameController>
{
	/// <summary>
	/// Within this class only ChangeGameState assigns it, and that method ignores unchanged values.
	/// </summary>
	public GameState currentGameState{get; private set;}

	public Action<WeaponID> WeaponChangedDelegate;
	public Action<WeaponID> WeaponAddedToFavouriteDelegate;
	public Action<WeaponID> WeaponRemoveFromFavouriteDelegate;
	public Action<BossID> BossKilledDelegate;
	public Action<int, int, int, bool> XPUpdatedDelegate;
	public Action<int, int> GoldUpdatedDelegate;
	public Action<int, int> DiamondUpdatedDelegate;
	public Action<int, int> HeartUpdatedDelegate;
	public Action<int, int> BossTrophyUpdatedDelegate;
	public Action<int> GameTicketUpdatedDelegate;
	public Action<GameState> GameStateUpdatedDelegate;
	public Action<Language> LanguageChangedDelegate;
	public Action<ChatMessageType, string, Message> ChatMessageRecieved;
	public Action<WeaponID, WeaponLevel> WeaponLevelChangedDelegate;
	public Action<RoomState> RoomStateUpdatedDelegate;
	public Action<BossScript> BossSpawnedDelegate;
	public Action<BossScript> BossAttackedDelegate;
	public Action BossFinisherStarted;
	public Action BossFinisherDone;
	public Action<int, int> BossFinisherActionCompleted;
	public Action<BossInfo> ChangeCustomizationDelegate;
	public Action<BossCustomizationCategory, int> UnlockedCustomizationDelegate;
	public Action<WeaponCustomizationCategory, WeaponCustomizationID> UnlockedWeaponCustomizationDelegate;
	public Action UpdateObjectivePanel;
	public Action StageResetDelegate;
	public Action<bool> UpgradeButtonClickedDelegate; //true если нажата кнопка проапгрейдить предыдущие
	public Action<string> InfoDocUpdatedDelegate;

	public Camera mainCamera, hudCamera, fpsCamera, bossMaskCamera, depthMaskCamera;
	public GameObject renderObject;
	public RenderTexture renderTexture, bossMaskTexture, depthMaskTexture;
	/// <summary>
	/// When true, SetupRenderTexture allocates no boss or depth mask textures and deactivates both
	/// mask cameras instead of binding them.
	/// </summary>
	public bool disableMaskBuffer;
	/// <summary>
	/// Set by HandleCriticalExceptionFound and never cleared in this class.
	/// </summary>
	public bool hasCrashBeenFound;
	/// <summary>
	/// State to resume into. GameModel.LoadSaveDict writes the saved value here, Awake forces
	/// NewGame for a fresh save or an unfinished intro, and Start branches on it.
	/// </summary>
	public GameState lastGameState = GameState.Map;

	/// <summary>
	/// -1 marks the cached aspect ratio as not yet read.
	/// </summary>
	private float cameraAspectRatio = -1f;
	/// <summary>
	/// Zero marks the cached pixel size as not yet read.
	/// </summary>
	private Vector2 cameraPixelSize = Vector2.zero;
	/// <summary>
	/// Lets Alt+R alternate between cutting the boss head and restoring it.
	/// </summary>
	private bool testBool = true;

	protected override void Awake()
	{
		base.Awake();

 		// Vsync is turned off because Unity ignores targetFrameRate while vSyncCount is non-zero.
 		Application.targetFrameRate = 60;
		
		QualitySettings.vSyncCount = 0;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		if( GameModel.IsIPad() ){
			mainCamera.orthographicSize = 6.666667f;
			hudCamera.orthographicSize = 6.666667f;
			fpsCamera.orthographicSize = 6.666667f;
		}else if( HUD.GetAspectRatio() < 1.43f )
		{
			// Below an aspect of 1.43 the view height grows by 1.43/aspect, so the visible width
			// matches a 1.43 screen. At 4:3 (1.333) the factor is about 1.07, so a size of 5
			// becomes about 5.36.
			hudCamera.orthographicSize *= 1.43f / HUD.GetAspectRatio();
			mainCamera.orthographicSize *= 1.43f / HUD.GetAspectRatio();
			fpsCamera.orthographicSize *= 1.43f / HUD.GetAspectRatio();
		}

		// The flag returned by the primary load is treated as a new game. The secondary file is
		// loaded after it.
		bool isNewGame = SaveModel.instance.Load();
		SaveModel.instance.LoadSecondarySaveFile();

		// An intro that was never finished also restarts as NewGame, so it replays from Stage1.
		if( isNewGame == true || NarratorModel.instance.isIntroSequenceCompleted() == false )
			lastGameState = GameState.NewGame;

		GameModel.instance.GameLoaded(isNewGame);

		tk2dUITextInput.EditedByEvtaZo();
	}

	// Use this for initialization
	void Start () 
	{
		// Any state other than NewGame or Map resumes the last stage and respawns the last boss.
		if( lastGameState == GameState.NewGame ){
			StageController.instance.LoadStage(StageID.Stage1);
			StageModel.instance.GetStageInfo(StageID.Stage1).SetUnlockedFeatures(1);

			HUD.instance.narrator.StartIntroTutorial();
		}else if( lastGameState == GameState.Map ){
			MapController.instance.LoadLastMap( false );
		}else{
			StageController.instance.LoadLastStage();
			BossController.instance.SpawnLastBoss();
		}

		// Broadcasts the state as it stands after loading, so subscribers get an initial value
		// even if ChangeGameState never ran.
		if( GameStateUpdatedDelegate != null )
			GameStateUpdatedDelegate( currentGameState );

		// Passing true allocates fresh textures at the current screen size, not just rebinding
		// fields set in the inspector.
		SetupRenderTexture(true);

		//Run the routine to check for new info docs
		InfoDocsUpdater.Run();

		SyncPlayerData();

		// Converts minutes to seconds. With a value of 5, the first save comes after 300 s and
		// repeats every 300 s. SaveLoop is invoked by name, so renaming it silently stops
		// autosaving.
		float saveInterval = ServerVarsModel.minuteToAutoSave * 60;
		InvokeRepeating("SaveLoop", saveInterval, saveInterval);
	}

	private void SaveLoop()
	{
		SaveModel.instance.Save();
	}

	/// <summary>
	/// Caches HUD.GetAspectRatio on first use; forceRefresh re-reads it, for example after the
	/// screen size changes.
	/// </summary>
	public float GetCameraAspestRatio(bool forceRefresh = false)
	{
		if( cameraAspectRatio == -1 || forceRefresh == true )
		{	
			cameraAspectRatio = HUD.GetAspectRatio();
		}
		return cameraAspectRatio;
	}
	
	/// <summary>
	/// Caches the HUD camera's pixel dimensions; a zero vector or forceRefresh triggers a re-read.
	/// </summary>
	public Vector2 GetCameraPixelSize(bool forceRefresh = false)
	{
		if( cameraPixelSize == Vector2.zero || forceRefresh == true )
		{
			cameraPixelSize.x = hudCamera.pixelWidth;
			cameraPixelSize.y = hudCamera.pixelHeight;
		}
		
		return cameraPixelSize;
	}
	
	/// <summary>
	/// With destroyOldTextures, frees the existing textures and allocates new ones at the HUD
	/// camera's current pixel size. Without it, it only rebinds the current textures to the helpers
	/// and cameras.
	/// </summary>
	private void SetupRenderTexture( bool destroyOldTextures = false )
	{
		if( destroyOldTextures == true )
		{
			if( renderTexture != null )
				Destroy(renderTexture);

			if( bossMaskTexture != null )
				Destroy( bossMaskTexture );

			if( depthMaskTexture != null )
				Destroy( depthMaskTexture );

			// This local shadows the cached field and forces a fresh read, so new textures match
			// the current resolution.
			Vector2 cameraPixelSize = GetCameraPixelSize(true);
			if (disableMaskBuffer == false)
			{
				// The boss mask gets a colour buffer with a 24-bit depth buffer; the depth mask
				// stores depth only.
				bossMaskTexture = new RenderTexture((int)cameraPixelSize.x, (int)cameraPixelSize.y, 24, RenderTextureFormat.ARGB32);
				depthMaskTexture = new RenderTexture((int)cameraPixelSize.x, (int)cameraPixelSize.y, 16, RenderTextureFormat.Depth);
			}
			
			renderTexture = new RenderTexture( (int)cameraPixelSize.x, (int)cameraPixelSize.y, 16, RenderTextureFormat.ARGB32 );
		}

		RenderTextureHelperScript.instance.SetRenderTexture( renderTexture );
		mainCamera.targetTexture = renderTexture;

		if (disableMaskBuffer == true)
		{
			bossMaskCamera.gameObject.SetActive(false);
			depthMaskCamera.gameObject.SetActive(false);
		}
		else
		{
			MaskTextureHelperScript.instance.SetRenderTexture( bossMaskTexture, depthMaskTexture );
			bossMaskCamera.targetTexture = bossMaskTexture;
			depthMaskCamera.targetTexture = depthMaskTexture;
		}
		

		// Stretches the display object's width to aspect times its height so it matches the screen
		// shape. With aspect 1.78 and y scale 10, x becomes 17.8. The aspect is refreshed only
		// when textures were rebuilt.
		Vector3 tempScale = renderObject.transform.localScale;
		tempScale.x = GetCameraAspestRatio(destroyOldTextures) * tempScale.y;
		renderObject.transform.localScale = tempScale;
	}
	
	// Update is called once per frame
	void Update () 
	{

		// Every hotkey below is active only in test mode. Each needs the modifier held while the
		// key goes down this frame.
		if( GameModel.isTestMode == false ) return;

		if( Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha0))
		{
			// Draws one random weapon part and logs which kind it was.
			WeaponPartID receivedWeaponPart = WeaponModel.instance.GetRandomDroppedWeaponPart(2);

			if (receivedWeaponPart == WeaponPartID.JoeBadge)
			{
				Debug.LogError("got joe badge");
			}
			else if (WeaponModel.IsCommonWeaponPart(receivedWeaponPart))
			{
				Debug.Log("got common:" + receivedWeaponPart);
			}
			else
			{
				Debug.LogError ("got map part:" + receivedWeaponPart);
			}
		}

		if ( Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha1))
		{
			string key = "Fairy.Clicked";
			Debug.LogError (key.Replace(".", ":"));
		}

		if ( Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha2))
		{

		}
		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha3))
		{
			string rewardMsg = LocalizationModel.instance.GetLocalizedString("DIAMOND_REWARD");
			rewardMsg += " " + LocalizationModel.instance.GetLocalizedString("DIAMOND") + " x " + "100";
			PanelModel.instance.CreateAlertPanel(rewardMsg);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha4))
		{
			StageController.instance.DropCoins(5, BossController.instance.GetLocalBoss().head.transform.position);
			StageController.instance.DropDiamonds(5, BossController.instance.GetLocalBoss().head.transform.position, true);
			StageController.instance.DropHearts(1, BossController.instance.GetLocalBoss().head.transform.position, true);
		}

		// Times a million failed ContainsKey lookups on a GameObject-keyed dictionary, then
		// destroys both temporary objects.
		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha5))
		{
			GameObject go1 = new GameObject("test");
			GameObject go2 = new GameObject("test2");

			Dictionary<GameObject, int> testDic = new Dictionary<GameObject, int>();
			testDic.Add(go1, 1);

			Stopwatch sw = new Stopwatch();
			sw.Start();

			for (int i = 0; i < 1000000; i++)
			{
				testDic.ContainsKey(go2);
			}

			sw.Stop();
			UnityEngine.Debug.Log("Time taken (ms): " + sw.ElapsedMilliseconds);
			Destroy(go1);
			Destroy(go2);
		}

		// Alt+X kills the local boss.
		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.X))
		{
			BossController.instance.KillBoss(BossController.instance.GetLocalBoss());
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.S))
		{
			BossController.instance.GetLocalBoss().bossActionMachine.PlayState(BossActionStateID.CreateTinyBoss);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha6))
		{
			BossController.instance.GetLocalBoss().bossActionMachine.PlayState(BossActionStateID.CreateDuplicateBoss);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha7))
		{
			WeaponController.instance.SelectWeapon(WeaponID.Boombox);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha8))
		{
			WeaponController.instance.SelectWeapon(WeaponID.SodaPop);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha9))
		{
			WeaponController.instance.SelectWeapon(WeaponID.BoxingGlove);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.N))
		{
			Debug.LogError ("Sam's Test");
			BossController.instance.AddNewCustomBoss();
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.H))
		{
			Debug.LogError ("HP: " + BossController.instance.GetLocalBoss().currentHP);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.R))
		{
			// Each press flips testBool, so presses alternate between cutting the head and
			// restoring it.
			if(testBool)
			{
				BossController.instance.GetLocalBoss().CutInHalf(BodyPartType.Head, 1.0f);
			}
			else
			{
				BossController.instance.GetLocalBoss().FixCutInHalf(BodyPartType.Head);
			}
			testBool = !testBool;
		}
	
		// Shift+B and Shift+C alter the crown boss defeat time and reward day.
		if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.B))
		{
			CrownBossModel.instance.ClearLastDefeatTime();
		}

		if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.C))
		{
			CrownBossModel.instance.IncreaseRewardDay();
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.C))
		{
			PanelModel.instance.CreateAlertPanel("Description", string.Empty, AlertPanelSize.Small);
		}

		// Shift+R rebuilds every render texture, for example after a window resize.
		if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
		{
			SetupRenderTexture(true);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Z))
		{
			SaveModel.instance.WriteSecondarySaveFile();
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.X))
		{
			BossController.instance.KillBoss(BossController.instance.GetLocalBoss());
		}


		if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F))
		{
			Debug.Log("Finisher sequence");
			// Runs the finisher on the boss nearest the world origin.
			FinisherController.instance.PerformFinisherSequence(BossController.instance.GetClosestBoss(Vector3.zero), true);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.G))
		{
			Debug.Log("add XP");
			PlayerModel.instance.AddXP(500);
		}

		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.K))
		{
			Debug.Log("blood ID: " + GameModel.instance.optionBloodID);
		}
	}

	/// <summary>
	/// Returns early on an unchanged state so listeners fire only on real transitions.
	/// </summary>
	public void ChangeGameState(GameState newGameState)
	{
		if( currentGameState == newGameState )
			return;

		currentGameState = newGameState;

		if( GameStateUpdatedDelegate != null )
			GameStateUpdatedDelegate( currentGameState );
	}

	/// <summary>
	/// Delegates to SecurityModel. The notification code measures delays from this time.
	/// </summary>
	public DateTime GetCurrentTimeUTC()
	{
		return SecurityModel.instance.GetCurrentTimeUTC();
	}
	
	void OnApplicationPause(bool pause)
	{
		// On pause, saves both files and schedules notifications. On resume, clears every pending
		// local notification.
		if( pause == true )
		{
			SaveModel.instance.Save();
			SaveModel.instance.WriteSecondarySaveFile();
			SetNotifications();
		}
		else
		{
			LocalNotificationController.instance.ClearAllLocalNotifications();
		}
	}

	void OnApplicationQuit() 
	{
		SaveModel.instance.Save();
		SaveModel.instance.WriteSecondarySaveFile();
	}

	public static void RestartGame()
	{
		// Sets the quitting flag before reloading LoadingScene.
		InstanceController.applicationIsQuitting = true;

		Application.LoadLevel("LoadingScene");
	}

	/// <summary>
	/// Runs only for an account with a non-empty playerID. Gold, diamonds, trophies and level are
	/// cast to int before sending. It is also passed as the retry action of the relogin panel.
	/// </summary>
	public void SyncPlayerData()
	{
		if ((AccountModel.instance != null)  && (string.IsNullOrEmpty(AccountModel.instance.playerID) == false))
		{
			ServerAPI.SyncData(
				(int)PlayerModel.instance.gold, (int)PlayerModel.instance.diamonds, WeaponModel.instance.numUnlockedWeapon, (int)PlayerModel.instance.bossTrophies,
				BossModel.instance.bossKills, MapModel.instance.UnlockedMapsCount, (float)PlayerModel.instance.bonusEarnRate, (int)PlayerModel.instance.level,
				SyncPlayerDataCallBack);
		}
	}

	private void SyncPlayerDataCallBack(ServerResponse result)
	{
		if (GameModel.isTestMode)Debug.Log("SyncPlayerDataCallBack:" + result.ToString());

		// Purchases are synced from the response even when IsSuccess is false.
		IAPModel.instance.SyncServerPurchasesByString(result.GetString("all_purchases"), false);

		if (result.IsSuccess)
		{
			// The server's reward total is compared with the locally claimed total and only the
			// difference is granted. A server total of 150 against 100 locally claims 50 and shows
			// 50 in the alert.
			if (result.GetInt("gold_rewards") > (int)PlayerModel.instance.goldRewards)
			{
				int diffAmount = result.GetInt("gold_rewards") - (int)PlayerModel.instance.goldRewards;
				PlayerModel.instance.ClaimGoldReward(diffAmount);
	
				PanelModel.instance.CreateAlertPanel(LocalizationModel.instance.GetLocalizedString("REWARD_MESSAGE_GOLD").ReplaceStringInString("[XXX]", diffAmount.ToString()));
			}
	
			if (result.GetInt("diamond_rewards") > (int)PlayerModel.instance.diamondRewards)
			{
				int diffAmount = result.GetInt("diamond_rewards") - (int)PlayerModel.instance.diamondRewards;
				
				Debug.Log("Reward amount: " + diffAmount);
				
				PlayerModel.instance.ClaimDiamondReward(diffAmount);
	
				PanelModel.instance.CreateAlertPanel(LocalizationModel.instance.GetLocalizedString("REWARD_MESSAGE_DIAMONDS").ReplaceStringInString("[XXX]", diffAmount.ToString()));
			}
		}

		// A 401 error opens the relogin panel, which can call SyncPlayerData again.
		if( result.ErrorCode == "401" )
		{
			PanelModel.instance.CreateReloginPanel( SyncPlayerData );
		}
	}

	private void SetNotifications()
	{
		// Clears all pending notifications first, so each pause reschedules from scratch.
		LocalNotificationController.instance.ClearAllLocalNotifications();

        // A crown boss reminder needs the unlock level, the option enabled and the boss not yet
        // available. It fires after the remaining span from CrownBossModel. It is scheduled even
        // when push notifications are off.
        if ((int)PlayerModel.instance.level >= GameConstants.LEVEL_UNLOCK_CROWN_BOSS
        && CrownBossModel.instance.crownBossNotificationsEnabled
        && !CrownBossModel.instance.IsCrownBossAvailable())
		{
			// Non-iOS devices get the Android text; iOS gets the iOS text.
			string title = GameModel.deviceType != DeviceType.iOS ? LocalizationModel.instance.GetLocalizedString("NOTIFICATION_RETENTION_ANDROID_TITLE") :
				LocalizationModel.instance.GetLocalizedString("NOTIFICATION_CROWN_BOSS_TITLE_IOS");
			string message = GameModel.deviceType != DeviceType.iOS ? LocalizationModel.instance.GetLocalizedString("NOTIFICATION_CROWN_BOSS_BODY_ANDROID") :
				LocalizationModel.instance.GetLocalizedString("NOTIFICATION_CROWN_BOSS_BODY_IOS");;

			TimeSpan deltaTimeSpan = CrownBossModel.instance.GetCurrentTimeSpan();
			int secondsLeft = (int)deltaTimeSpan.TotalSeconds;
			LocalNotificationController.instance.SetLocalNotification( secondsLeft, title, message, LocalNotificationController.LocalNotificationType.General2);
		}

		// With push notifications off, the retention, assembly and ticket notifications are
		// skipped.
		if (!PlayerModel.instance.optionPushNotifications)
			return;

		LocalNotificationController.instance.SetRetentionNotification( 2, LocalNotificationController.LocalNotificationType.Retention1);
		LocalNotificationController.instance.SetRetentionNotification( 5, LocalNotificationController.LocalNotificationType.Retention2);
		LocalNotificationController.instance.SetRetentionNotification( 7, LocalNotificationController.LocalNotificationType.Retention3);

		// Finds the assembly timer with the smallest time, so the notification names the weapon
		// that finishes first. With timers at 10:00 and 09:30, it picks 09:30.
		Dictionary<WeaponID, DateTime> weaponDic = WeaponModel.instance.GetWeaponAssemblyTimers();
		// MaxValue marks no timer found; an empty dictionary leaves it set and skips the assembly
		// notification.
		DateTime latestDateTime = DateTime.MaxValue;
		WeaponID latestWeaponID = WeaponID.None;

		foreach(KeyValuePair<WeaponID, DateTime> pair in weaponDic)
		{
			DateTime tempDateTime = pair.Value;
			if( tempDateTime.Ticks < latestDateTime.Ticks )
			{
				latestDateTime = pair.Value;
				latestWeaponID = pair.Key;
			}
		}

		if( latestDateTime != DateTime.MaxValue )
		{
			string title = GameModel.deviceType != DeviceType.iOS ? LocalizationModel.instance.GetLocalizedString("NOTIFICATION_RETENTION_ANDROID_TITLE") :
				LocalizationModel.instance.GetLocalizedString("NOTIFICATION_ASSEMBLY_DONE_IOS_SWIPE");
			string message = GameModel.deviceType != DeviceType.iOS ? LocalizationModel.instance.GetLocalizedString("NOTIFICATION_ASSEMBLY_DONE_ANDROID_BODY") :
				LocalizationModel.instance.GetLocalizedString("NOTIFICATION_ASSEMBLY_DONE_IOS_BODY");;
			// Replaces the [XXX] placeholder with the localized name looked up under the weapon ID
			// plus "_WEAPON".
			message = message.ReplaceStringInString("[XXX]", LocalizationModel.instance.GetLocalizedString(latestWeaponID.ToString() + "_WEAPON"));

			TimeSpan deltaTimeSpan = latestDateTime - GetCurrentTimeUTC();
			LocalNotificationController.instance.SetLocalNotification( (int)deltaTimeSpan.TotalSeconds, title, message, LocalNotificationController.LocalNotificationType.General1);
		}

		{
			TimeSpan deltaTimeSpan = PlayerModel.instance.GetNextTicketTime() - GetCurrentTimeUTC();
			// Schedules the ticket notification only when the next ticket time is still in the
			// future.
			if (deltaTimeSpan.TotalSeconds > 0)
			{
				string title = GameModel.deviceType != DeviceType.iOS ? LocalizationModel.instance.GetLocalizedString("NOTIFICATION_RETENTION_ANDROID_TITLE") : 
					LocalizationModel.instance.GetLocalizedString("NOTIFICATION_RETENTION_IOS_SWIPE");
				string message = LocalizationModel.instance.GetLocalizedString("NOTIFICATION_BIRD_GAME");
				LocalNotificationController.instance.SetLocalNotification( (int)deltaTimeSpan.TotalSeconds, title, message, LocalNotificationController.LocalNotificationType.General3);
			}
		}
	}

	public void HandleCriticalExceptionFound()
	{
		hasCrashBeenFound = true;
	}
}

public static class EvtaZoExtensionMethods
{
	/// <summary>
	/// Copies only keys missing from source, so existing values win. Source {a:1} plus {a:2, b:3}
	/// gives {a:1, b:3}. A null collection throws ArgumentException.
	/// </summary>
	public static void AddRange<T, S>(this Dictionary<T, S> source, Dictionary<T, S> collection)
	{
		if( collection == null )
			throw new ArgumentException("Collection cannot be null.");

		foreach(KeyValuePair<T, S> pair in collection)
		{
			if( !source.ContainsKey(pair.Key) )
				source.Add(pair.Key, pair.Value);
		}
	}
}
