/*
 * Keeps the game's clock in line with server time and counts sudden device clock changes as time
 * hacks. Every 10 seconds SyncServerTime asks ServerAPI for server time when a sync is forced or
 * the last one is older than the configured minutes. It rejects slow replies and turns good ones
 * into timeOffset, which GetCurrentTime and GetCurrentTimeUTC add to the device clock. The hack
 * counters, offset and sync count persist through GetSaveDict and LoadSaveDict, which SaveFile
 * reaches by reflection.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Model to controll the security features.
/// </summary>
public class SecurityModel : Singleton<SecurityModel>, ISavable
{
	bool isTimeSynced;
	bool needToForceSyncServerTime;
	/// <summary>
	/// Server time minus device UTC time; with an offset of +5 minutes, a device reading 12:00
	/// gives 12:05.
	/// </summary>
	TimeSpan timeOffset = TimeSpan.FromMinutes(0.0f);
	/// <summary>
	/// Time of the last change to timeHackCount; the count decays only after a set number of hours
	/// since then.
	/// </summary>
	DateTime lastTimeHackReductionTime = DateTime.MinValue;

	//AD IDS
	Dictionary<string, bool> allAdIds = new Dictionary<string, bool>();

	public int syncCount { get; private set; }
	public int timeHackCount { get; private set; }
	/// <summary>
	/// Grows with every detected hack and never decays, while timeHackCount can go down.
	/// </summary>
	public int totalTimeHackCount { get; private set; }

	public DateTime GetCurrentTimeUTC()
	{
		return DateTime.UtcNow + timeOffset;
	}

	public DateTime GetCurrentTime()
	{
		return DateTime.Now + timeOffset;
	}

	public bool IsSyncedToServer()
	{
		return isTimeSynced;
	}

	/// <summary>
	/// Strictly greater than, so a count equal to the threshold is not treated as hacking.
	/// </summary>
	public bool IsPlayerATimeHacker()
	{
		return timeHackCount > ServerVarsModel.timeHackThreshold;
	}

	/// <summary>
	/// Starts at MinValue, so the first SyncServerTime is far past the interval and always contacts
	/// the server.
	/// </summary>
	DateTime lastSyncedTime = DateTime.MinValue;
	DateTime lastResyncTime = DateTime.MinValue;
	DateTime syncStartTime = DateTime.MinValue;

	void Start()
	{
		// The first call runs at once; later calls every 10 seconds only reach the server when the
		// interval check passes.
		InvokeRepeating("SyncServerTime", 0f, 10f);
	}

	void Update()
	{
	}

	public SaveDict GetSaveDict()
	{
		var saveDict = new SaveDict();
		saveDict.Add("timeOffset", timeOffset);
		saveDict.Add("timeHackCount", timeHackCount);
		// totalTimeHackCount is stored under "maxHackCount"; LoadSaveDict must read the same key.
		saveDict.Add("maxHackCount", totalTimeHackCount);
		saveDict.Add("lastTimeHackReductionTime", lastTimeHackReductionTime);
		saveDict.Add("syncCount", syncCount);

		//all ad ids available on this account
		saveDict.Add("allAdIds", allAdIds);

		return saveDict;
	}

	public void LoadSaveDict(SaveDict saveDict)
	{
		// Missing keys, as with an empty dict from a fresh or invalidated save, fall back to zero
		// values.
		timeOffset = saveDict.GetValueOrDefault<TimeSpan>("timeOffset", TimeSpan.Zero);
		timeHackCount = saveDict.GetValueOrDefault<int>("timeHackCount", 0);
		totalTimeHackCount = saveDict.GetValueOrDefault<int>("maxHackCount", 0);
		lastTimeHackReductionTime = saveDict.GetValueOrDefault<DateTime>("lastTimeHackReductionTime", DateTime.MinValue);
		syncCount = saveDict.GetValueOrDefault<int>("syncCount", 0);

		allAdIds = saveDict.GetValueOrEmpty<Dictionary<string, bool>>("allAdIds");
		CheckAdIds();
	}
	void CheckAdIds()
	{
		string adget = "";
		if (adget != null && adget.Length > 3)
		{
			if (allAdIds == null)
			{
				allAdIds = new Dictionary<string, bool>();
			}

			if (!allAdIds.ContainsKey(adget))
			{
				//save this card id if we don't have it

				allAdIds[adget] = true; //DO NOT send AD_ID while login or registering. It would cause them getting locked out if another account is has the same id
			}
		}
	}

	void SyncServerTime()
	{
		// The server flag skips the network check and reports the clock as synced.
		if (ServerVarsModel.needToByPassServerTimeSync)
		{
			isTimeSynced = true;
			return;
		}

		if (needToForceSyncServerTime
			|| UnityEngine.Mathf.Abs((float)(lastSyncedTime - GetCurrentTimeUTC()).TotalMinutes) > ServerVarsModel.minutesToSyncServerTime)
		{
			needToForceSyncServerTime = false;

			// Device UTC, unaffected by timeOffset, so the round trip below is measured on the raw
			// clock.
			syncStartTime = DateTime.UtcNow;

			ServerAPI.ServerTime((ServerResponse response) =>
			{
				if (response.IsSuccess && response.ContainsKey("server_time"))
				{
					var serverTime = response.GetDateTime("server_time");

					var syncedServerTime = DateTime.UtcNow - syncStartTime;

					//Reject sync if it is taking too long
					if (System.Math.Abs(syncedServerTime.TotalSeconds) > ServerVarsModel.secondsToRejectTimeSync)
					{
						// A slow reply leaves timeOffset unchanged and asks for a retry.
						isTimeSynced = false;
						RetrySyncTime();
					}
					else
					{
						// Capped at 100, enough to mark first syncs; it is saved, so later
						// sessions are past the first-sync skip.
						if (syncCount < 100) { syncCount++; }                        
                        isTimeSynced = true;

						// The reply is assumed to have been made halfway through the request, so a
						// 2-second round trip adds 1 second.
						serverTime += TimeSpan.FromSeconds(syncedServerTime.TotalSeconds / 2); //include half of sync time to get the exact server time
						SetTimeOffsetAndCheckTimeHack(serverTime);
					}
				}
				else
				{
					isTimeSynced = false;
				}
			});
		}
	}

	void RetrySyncTime()
	{
		// Retry at most once every 60 sec.
		if ((GetCurrentTimeUTC() - lastResyncTime).TotalSeconds > 60)
		{
			// The retried call still passes through the interval check in SyncServerTime.
			lastResyncTime = GetCurrentTimeUTC();
			Invoke("SyncServerTime", 1f);
		}
	}

	void SetTimeOffsetAndCheckTimeHack(DateTime _serverTime)
	{
		// Positive when the device clock is behind the server.
		var actualOffset = (_serverTime - DateTime.UtcNow);
		// syncCount is raised before this runs, so the first successful sync only stores the
		// offset.
		if (syncCount > 1) //The first sync has a discrepancy of few mins: skip the first sync.
		{
			var difference = actualOffset - timeOffset;
			// If the offset was 0 and the device clock moves forward 60 minutes, the new offset is
			// about -60 minutes, and the 60-minute difference counts as a hack when it is at least
			// the threshold.
			if(System.Math.Abs(difference.TotalMinutes) >= ServerVarsModel.mintuesDiffTimeHack)
			{
				timeHackCount++;
				totalTimeHackCount++;
				lastTimeHackReductionTime = GetCurrentTimeUTC();

				if (GameModel.isTestMode)
				{
					UnityEngine.Debug.Log("Player changed time for " + difference.TotalMinutes + " min. Increment hack coutn to :" + timeHackCount);
				}
			}
			else if (timeHackCount > 0)
			{
				// Lowers the count by one per elapsed period, and only while the offset stays
				// steady.
				if ((GetCurrentTimeUTC() - lastTimeHackReductionTime).TotalHours > ServerVarsModel.hoursToReduceTimeHack)
				{
					timeHackCount--;
					lastTimeHackReductionTime = GetCurrentTimeUTC();
				}
			}
		}
		// Stored every time, so the next comparison measures only the change since this sync.
		timeOffset = actualOffset;
		lastSyncedTime = GetCurrentTimeUTC();
	}

	void OnApplicationPause(bool iPause)
	{
		if (iPause)
		{
		}
		else
		{
			// Forces a sync on resume, since the device clock may have changed while the app was
			// paused.
			needToForceSyncServerTime = true;
			SyncServerTime();
		}
	}

	public void LockPlayerOut()
	{
		// Checks again every half second until the game has loaded, so the panels open over a
		// ready game.
		if(!Singleton<GameModel>.instance.gameLoaded)
		{
			Invoke("LockPlayerOut", 0.5f);
		}
		else if (ServerVarsModel.canLogPlayerOut)
		{
			// Opens a login panel that cannot be closed, in login mode when an account exists and
			// in account-creation mode otherwise, each with its own alert text.
			if (AccountModel.AccountExists())
			{
				//logout
				var LoginPanel = Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.Login);
				LoginPanel.MakePanelNotClosable();
				Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("SECURITY_AD_ID"), AlertPanelSize.Small);
			}
			else
			{
				var LoginPanel = Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.CreateAccount);
				LoginPanel.MakePanelNotClosable();
				Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("SECURITY_AD_ID_NEW_ACCOUNT"), AlertPanelSize.Small);
			}
		}
	}

	/// <summary>
	/// Shows the sync and hack state, with the saved ad ids, in a large alert with its text scaled
	/// to 0.65.
	/// </summary>
	public void TestPrintSecurityString()
	{
		var info = string.Empty;
		info = "isTimeSynced:" + isTimeSynced
			 + "\ntimeHackCount:" + timeHackCount + "/" + totalTimeHackCount + "(" + IsPlayerATimeHacker() + ")"
			 + "\ntimeOffset:" + timeOffset
			 + "\nsyncCount:" + syncCount
			 + "\ncurrnet Time:" + GetCurrentTimeUTC()
			 + "\nlastTimeHackReductionTime:" + lastTimeHackReductionTime
			 + "\nlastSyncedTime:" + lastSyncedTime
			 + "\nlastResyncTime:" + lastResyncTime
			 + "\nad id count:" + allAdIds.Count;
		if (allAdIds.Count > 0)
		{
			info += "(";
			foreach (var item in allAdIds.Keys)
			{
				info += item + ",";
			}
			info += ")";
		}

		var alert = Singleton<PanelModel>.instance.CreateAlertPanel(info, AlertPanelSize.Big);
		{
			var scale = 0.65f;
			alert.description.scale = new UnityEngine.Vector3(scale, scale, scale);
		}
	}
}
