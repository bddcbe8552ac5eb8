using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using GameAnalyticsSDK;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Xunit;

/// <summary>
/// Start-up and background services: privacy consent, save and load, data sheet updates, device
/// registration, server time, crash reporting, notifications on leaving and analytics.
/// </summary>
public class StartupTests
{
	// J1: the first launch shows the privacy panel and stays in LoadingScene until Accept; Accept
	// is remembered and loads the play scene, and the next launch goes straight on.
	[Fact]
	public void PrivacyConsent_AcceptIsRememberedAndLoadsPlayScene()
	{
		TestScene.Reset();
		int playSceneLoads = 0;
		EngineHost.RegisterScene("PlayScene", () => playSceneLoads++);
		LoadingScene loading = BuildLoadingScene();

		EngineHost.RunSeconds(2.1f);
		Assert.Equal("Privacy Policy", loading.title.text);
		Assert.Equal("Accept", loading.yesButtonText.text);
		Assert.Equal(0, playSceneLoads);

		EngineHost.Press(loading.privacyContinueButton.gameObject);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("privacyAccepted", 0));
		Assert.Equal(1, playSceneLoads);
		Assert.Equal("PlayScene", EngineHost.CurrentScene);

		// Next launch: PlayerPrefs are read back from disk and the panel is skipped.
		EngineHost.Reset();
		loading = BuildLoadingScene();
		Assert.False(loading.privacyPanelGO.activeSelf);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(2, playSceneLoads);
	}

	// J2: what the player owns is written when the app quits and is back on the next launch.
	[Fact]
	public void SaveAndLoad_StateIsBackOnNextLaunch()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		PlayerModel.instance.AddGold(250);
		PlayerModel.instance.AddDiamond(7);
		WeaponModel.instance.UpdateWeaponPartCountByOffset(WeaponPartID.JoeBadge, 3);
		int gold = PlayerModel.instance.gold;
		EngineHost.Quit();

		Relaunch();
		Assert.Equal(gold, (int)PlayerModel.instance.gold);
		Assert.Equal(7, (int)PlayerModel.instance.diamonds);
		Assert.Equal(3, WeaponModel.instance.GetWeaponPartCount(WeaponPartID.JoeBadge));
	}

	// J2: a save asked for within the interval after the last one is written once it is over.
	[Fact]
	public void SaveAndLoad_ASaveAskedForTooSoonIsWrittenAfterTheInterval()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		SaveModel.instance.Save(true);
		PlayerModel.instance.AddDiamond(7);
		SaveModel.instance.Save();
		EngineHost.RunSeconds(4f);

		Relaunch();
		Assert.Equal(7, (int)PlayerModel.instance.diamonds);
	}

	// J2: a save whose data was edited no longer matches its hash and loads as a new game.
	[Fact]
	public void SaveAndLoad_TamperedSaveLoadsAsNewGame()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		PlayerModel.instance.AddGold(250);
		int gold = PlayerModel.instance.gold;
		SaveModel.instance.Save(true);

		string path = SaveFilePath();
		string plain = CryptoController.instance.DecryptFromBytes(File.ReadAllBytes(path));
		string saved = "\\\"$content\\\":" + gold + "}";
		Assert.Contains(saved, plain);
		File.WriteAllBytes(path, CryptoController.instance.EncryptToBytes(plain.Replace(saved, "\\\"$content\\\":999999}")));

		Relaunch();
		Assert.Equal(ServerVarsModel.startingCoin, (int)PlayerModel.instance.gold);
	}

	// J2: when the save file is lost, or holds no save file, the newest backup the saves rotated in
	// is restored.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SaveAndLoad_MissingSaveIsRestoredFromBackup(bool unreadable)
	{
		TestScene.BuildPlayScene();
		ForgetBackupAges();
		EngineHost.Run(2);
		PlayerModel.instance.AddGold(100);
		int firstGold = PlayerModel.instance.gold;
		SaveModel.instance.Save(true);
		PlayerModel.instance.AddGold(100);
		SaveModel.instance.Save(true);
		File.Delete(SaveFilePath());
		if (unreadable)
		{
			File.WriteAllBytes(SaveFilePath(), CryptoController.instance.EncryptToBytes("[1]"));
		}

		Relaunch();
		Assert.True(File.Exists(SaveFilePath()));
		Assert.Equal(firstGold, (int)PlayerModel.instance.gold);
	}

	// J3: the server is not reached, so nothing is downloaded and the shipped sheets stay in use;
	// a sheet that was downloaded (scrambled into gamedata/<md5>.fadat) is preferred, and the
	// server variables reload from it when its update is announced.
	[Fact]
	public void InfoDocs_ShippedSheetsStayWhenOffline_DownloadedSheetIsUsed()
	{
		GameController game = TestScene.BuildPlayScene();
		List<string> updated = new List<string>();
		game.InfoDocUpdatedDelegate += updated.Add;
		EngineHost.Run(1);
		WaitForServer();

		string gamedata = SaveModel.GetDocumentPath() + "gamedata/";
		Assert.True(Directory.Exists(gamedata));
		Assert.Empty(Directory.GetFiles(gamedata));
		Assert.Empty(updated);
		Assert.Equal(1000, ServerVarsModel.startingCoin);

		string sheet = "[{\"ServerVarsKey\": \"startingCoin\", \"iOS\": \"5000\", \"Google\": \"5000\", \"Amazon\": \"5000\"}]";
		string file = gamedata + GHEncryption.Md5Sum("ServerVarsInfo") + ".fadat";
		try
		{
			File.WriteAllText(file, GHEncryption.SimpleEncrypt(sheet));
			game.InfoDocUpdatedDelegate("ServerVarsInfo");
			Assert.Equal(sheet, InfoDocs.LoadAsText("ServerVarsInfo"));
			Assert.Equal(5000, ServerVarsModel.startingCoin);
		}
		finally
		{
			// Server variables are static: put the shipped ones back for the tests that follow.
			File.Delete(file);
			game.InfoDocUpdatedDelegate("ServerVarsInfo");
		}
		Assert.Equal(1000, ServerVarsModel.startingCoin);
	}

	// J4: registering the device and syncing the player fail quietly when the server is not
	// reached: no player id, nothing granted, no error from the callbacks.
	[Fact]
	public void RegisterAndSync_ServerUnreachable_NothingChanges()
	{
		TestScene.BuildPlayScene();
		// A callback that throws on the frame loop is logged as an error with its exception.
		List<string> callbackErrors = new List<string>();
		Action<LogType, string> hook = (type, text) =>
		{
			if (type == LogType.Error && text.Contains("Exception"))
			{
				callbackErrors.Add(text);
			}
		};
		EngineHost.OnLog += hook;
		try
		{
			EngineHost.Run(1);
			WaitForServer();
			Assert.Equal(string.Empty, AccountModel.instance.playerID);

			AccountModel.instance.playerID = "1234";
			int gold = PlayerModel.instance.gold;
			int diamonds = PlayerModel.instance.diamonds;
			GameController.instance.SyncPlayerData();
			WaitForServer();
			Assert.Equal(gold, (int)PlayerModel.instance.gold);
			Assert.Equal(diamonds, (int)PlayerModel.instance.diamonds);
			Assert.Equal(0, (int)PlayerModel.instance.goldRewards);
			Assert.Empty(callbackErrors);
		}
		finally
		{
			EngineHost.OnLog -= hook;
		}
	}

	// J5: without the server the clock is not synced (the crown boss asks for that) and game time is
	// the device's; the bypass server variable counts as synced on the next check (every 10 s).
	[Fact]
	public void ServerTime_OfflineIsNotSynced_BypassCountsAsSynced()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(1);
		WaitForServer();
		Assert.False(SecurityModel.instance.IsSyncedToServer());
		Assert.InRange((SecurityModel.instance.GetCurrentTimeUTC() - DateTime.UtcNow).TotalSeconds, -5, 5);

		try
		{
			ServerVarsModel.needToByPassServerTimeSync = true;
			EngineHost.RunSeconds(10.1f, 0.1f);
			Assert.True(SecurityModel.instance.IsSyncedToServer());
		}
		finally
		{
			ServerVarsModel.needToByPassServerTimeSync = false;
		}
	}

	// J6: a logged exception is reported and play goes on; when the server variable asks for it,
	// saving stops (so a broken state is not saved) and the app quits 10 s later.
	[Fact]
	public void CrashReporting_CriticalExceptionStopsSavingAndQuits()
	{
		GameController game = TestScene.BuildPlayScene();
		EngineHost.Run(1);
		Debug.LogException(new NullReferenceException("first"));
		Assert.False(game.hasCrashBeenFound);

		try
		{
			ServerVarsModel.nullRefNeedsToCrashGame = true;
			Debug.LogException(new NullReferenceException("second"));
			Assert.True(game.hasCrashBeenFound);

			PlayerModel.instance.AddGold(10);
			SaveModel.instance.Save(true);
			Assert.False(File.Exists(SaveFilePath()));

			EngineHost.RunSeconds(10.1f, 0.1f);
			Assert.True(EngineHost.QuitRequested);
			Assert.False(File.Exists(SaveFilePath()));
		}
		finally
		{
			ServerVarsModel.nullRefNeedsToCrashGame = false;
		}
	}

	// J7: leaving the app saves both save files and sets the notifications (whose scheduling is
	// empty in this code) without an error; coming back clears them.
	[Fact]
	public void LeavingTheApp_SavesAndSetsNotifications()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		PlayerModel.instance.AddGold(75);
		EngineHost.LoggedExceptions.Clear();

		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationPause(false);
		Assert.True(File.Exists(SaveFilePath()));
		Assert.True(File.Exists(SaveModel.GetDocumentPath() + "cust.dat"));
		Assert.DoesNotContain(EngineHost.LoggedExceptions, e => e.StackTrace != null && e.StackTrace.Contains("GameController"));
	}

	// J8: a gold gain is sent to analytics as a resource source with its amount; spending is not.
	[Fact]
	public void Analytics_GoldGainIsRecorded()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(1);
		GameAnalytics.RecordedEvents.Clear();

		PlayerModel.instance.AddGold(40);
		PlayerModel.instance.AddGold(-15);
		GameAnalytics.RecordedEvent recorded = Assert.Single(GameAnalytics.RecordedEvents.FindAll(e => e.Method == "NewResourceEvent"));
		Assert.Equal(new object[] { GAResourceFlowType.Source, "Coin", 40f, "MISC", "MISC" }, recorded.Arguments);
	}

	// ---- helpers -------------------------------------------------------------------------------

	static LoadingScene BuildLoadingScene()
	{
		LoadingScene loading = null;
		EngineHost.Build(() => loading = Scenes.BuildLoadingScene());
		return loading;
	}

	static string SaveFilePath()
	{
		return SaveModel.GetDocumentPath() + CryptoController.HashSHA256("player123");
	}

	// The next launch is a new process, which starts without SaveModel's cache of backup ages.
	static GameController Relaunch()
	{
		ForgetBackupAges();
		return TestScene.Relaunch();
	}

	// SaveModel caches the backup ages in a static array for the life of the process; a new
	// process starts without them.
	static void ForgetBackupAges()
	{
		DateTime[] cache = (DateTime[])typeof(SaveModel).GetField("backupCreationDateCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Array.Clear(cache, 0, cache.Length);
	}

	// Requests to the backend end on a later frame; a probe sent last is answered after the
	// game's own requests, then a few more frames run their callbacks.
	static void WaitForServer()
	{
		bool answered = false;
		ServerAPI.ServerTime(response => answered = true);
		Stopwatch watch = Stopwatch.StartNew();
		while (!answered && watch.Elapsed.TotalSeconds < 60)
		{
			EngineHost.Step();
			Thread.Sleep(5);
		}
		Assert.True(answered);
		EngineHost.Run(3);
	}
}
