/*
 * Drives the game's map, stages, objectives, crown boss, fairy, level-up, options, account, cloud
 * save, friends, rooms, rating and ads code through the scene and its HUD buttons. Buttons are
 * pressed with EngineHost, frames or seconds are stepped, and the state is then read back with
 * TestScene.Model. The helpers at the top find live objects by type, compare open alert texts with
 * localized keys, wait in real time for answers from other threads, and feed server messages
 * straight into the socket interface's handlers. Several tests save, relaunch the scene and check
 * what came back through the save file.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Map, stages, objectives, crown boss, fairy, level-up, options, account, cloud save, Facebook,
/// friends and chat, multiplayer rooms, rating and ads (jobs J31-J45).
/// </summary>
public class MapAndSocialTests : IDisposable
{
	/// <summary>
	/// Runs after each test and only clears the static login credentials.
	/// </summary>
	public void Dispose()
	{
		// A static field outlives the test instance; the room test sets it, so it is emptied here
		// so that no later test starts with those credentials.
		BackgroundMessageController.loginCredentials = string.Empty;
	}

	#region Scene helpers

	/// <summary>
	/// Open alert panels' descriptions, as the player reads them.
	/// </summary>
	static List<string> AlertTexts()
	{
		// Returns an empty list when no alert panel is open.
		List<string> texts = new List<string>();
		foreach (AlertPanelScript panel in All<AlertPanelScript>())
		{
			// Panels without a description label are skipped rather than throwing on them.
			if (panel.description != null)
			{
				texts.Add(panel.description.text);
			}
		}
		return texts;
	}

	/// <summary>
	/// FindObjectsOfType returns a plain Object array; each entry is cast to T so callers get a
	/// typed array, which is empty when none exist.
	/// </summary>
	static T[] All<T>() where T : UnityEngine.Object
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(T)), o => (T)o);
	}

	static bool AlertShown(string key)
	{
		// Matches only a panel whose whole text equals the translated key, because List.Contains
		// compares for equality; a panel that merely includes the phrase does not count.
		return AlertTexts().Contains(Localized(key));
	}

	/// <summary>
	/// Steps frames until the condition holds, for answers that come from another thread (a
	/// request to a server that is not reached ends after a real-time moment). Gives up after 30 s.
	/// </summary>
	static bool WaitFor(Func<bool> condition)
	{
		// Real time is measured, not game time, because the awaited answer is produced off the
		// main thread and does not advance with stepped frames.
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!condition() && clock.ElapsedMilliseconds < 30000)
		{
			EngineHost.Step();
			// The short sleep gives the other thread a chance to finish between frames.
			System.Threading.Thread.Sleep(5);
		}
		// The condition is checked once more, so a timeout after 30000 ms returns false unless the
		// answer arrived on the last pass.
		return condition();
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		// Unity returns null when no live object of that type exists; several asserts rely on that
		// null.
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	/// <summary>
	/// Hands a server event to the game the way the socket.io transport does once it arrives.
	/// </summary>
	static void ServerSends(BackgroundMessageInTypes type, Dictionary<string, object> payload)
	{
		// Takes the socket interface from the controller's children, so the network connection is
		// bypassed.
		SocketIOMessagingInterface socket = TestScene.Model<BackgroundMessageController>().GetComponentInChildren<SocketIOMessagingInterface>();
		// Plain "message" events go to the message handler; every other type, such as createRoom
		// and joinRoom, goes to the callback handler.
		if (type == BackgroundMessageInTypes.message)
		{
			socket.OnMessageReceivedHandler(type, payload);
		}
		else
		{
			socket.OnCallbackHandler(type, payload);
		}
	}

	/// <summary>
	/// A socket message as the server sends it.
	/// </summary>
	static Dictionary<string, object> Payload(string type, string from, string room, Dictionary<string, object> data)
	{
		Dictionary<string, object> payload = new Dictionary<string, object>();
		payload["type"] = type;
		payload["from"] = from;
		// When there is no room, the "room" key is left out entirely rather than set to null.
		if (room != null)
		{
			payload["room"] = room;
		}
		// The current UTC time is written with a trailing Z, for example "2000-01-02T03:04:05Z".
		payload["timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
		// The data dictionary is stored as the nested value, exactly as the caller built it.
		payload["data"] = data;
		return payload;
	}

	/// <summary>
	/// The HUD's level badge (PlayerInfoButton), tapped.
	/// </summary>
	static void PressPlayerInfoButton()
	{
		EngineHost.Press(TestScene.Model<HUD>().playerInfoButton.gameObject);
	}

	static string Localized(string key)
	{
		// Uses the game's own lookup, so asserts compare against the same text the panels show;
		// some tests pass plain English phrases as keys.
		return TestScene.Model<LocalizationModel>().GetLocalizedString(key);
	}

	static GameController ReturningPlayer(int level)
	{
		// Starts every map test as a returning player of the given level, placed on the map.
		return TestScene.ReturningPlayer(level, GameState.Map);
	}

	#endregion

	#region J44 level up

	[Fact]
	public void AddXP_LevelsUpAtLevelUpXP_FiresDelegateAndGivesRewards()
	{
		GameController game = TestScene.BuildPlayScene();
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		int diamonds = player.diamonds;
		int hearts = player.hearts;
		List<string> fired = new List<string>();
		// Each call records the level, xp, next threshold and whether a level-up happened, joined
		// with slashes for comparison.
		game.XPUpdatedDelegate += (level, xp, levelUpXP, hasLevelUp) => fired.Add(level + "/" + xp + "/" + levelUpXP + "/" + hasLevelUp);

		// 60 of level 1's 100 XP: no level-up, so the delegate reports False.
		player.AddXP(60);
		Assert.Equal(1, (int)player.level);
		// 40 more reaches level 2 (100), 200 more level 3, and 50 is left over.
		player.AddXP(290);

		Assert.Equal(3, (int)player.level);
		Assert.Equal(50, (int)player.xp);
		Assert.Equal(300, player.LevelUpXP);
		// Only two entries: one XP gain that crosses two levels fires the delegate once, reporting
		// the final level with hasLevelUp True.
		Assert.Equal(new[] { "1/60/100/False", "3/50/300/True" }, fired);
		// Levels 2 and 3 give 5 diamonds and 1 heart each, held by one level-up panel until its OK.
		Assert.Single(All<LevelUpPanel>());
		// Diamonds and hearts stay unchanged until that panel's OK is pressed.
		Assert.Equal(diamonds, (int)player.diamonds);
		Assert.Equal(hearts, (int)player.hearts);
		Assert.Equal(0.2f, player.bonusEarnRate, 3);
	}

	[Fact]
	public void AddXP_AtTheTopLevel_StopsAtLevelUpXP()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();

		// The first huge gain reaches the top level; the second checks that the cap holds.
		player.AddXP(10000000);
		int top = player.level;
		player.AddXP(10000000);

		Assert.Equal(top, (int)player.level);
		Assert.True(player.LevelUpXP > 0);
		// XP is pinned at the top level's threshold instead of rolling into another level; the
		// check on LevelUpXP above keeps that pinned value from being zero.
		Assert.Equal(player.LevelUpXP, (int)player.xp);
	}

	/// <summary>
	/// A player who reaches level 6 without ever using the reset button is pointed at it: the menu's
	/// tutorial finds the menu's tabs and, on the weapons tab, tells of the reset button.
	/// </summary>
	[Fact]
	public void LevelSix_ResetButtonNeverUsed_TheOpenedMenuPointsAtIt()
	{
		ReturningPlayer(5);
		EngineHost.Run(2);
		// Read before leveling, so the expected text does not depend on anything the level-up
		// changes.
		NarratorMessageInfo resetIntro = TestScene.Model<NarratorModel>().GetNarratorMessageInfo(NarratorMessageID.ResetButtonIntro);
		PlayerModel player = TestScene.Model<PlayerModel>();

		// Adds exactly the XP still missing, so the player lands on level 6.
		player.AddXP(player.LevelUpXP - player.xp);
		EngineHost.Run(2);
		Assert.Equal(6, (int)player.level);
		Assert.Empty(EngineHost.LoggedExceptions);
		// The level-up panel is closed first, so the menu press reaches the menu.
		EngineHost.Press(Find<LevelUpPanel>().okButton.gameObject);
		EngineHost.RunSeconds(1f);
		EngineHost.Press(TestScene.Model<HUD>().menuButton.gameObject);
		// Three seconds let the menu's tutorial move through its tabs to the reset message.
		EngineHost.RunSeconds(3f);

		// Contains, because the bubble may hold more than the message itself.
		Assert.Contains(resetIntro.GetMessage(), TestScene.Model<HUD>().narrator.bubbleText.text);
	}

	#endregion

	#region J33 objectives

	[Fact]
	public void Objectives_GoldEarnedCompletesOne_ClaimPaysRewards_SkipCostsDiamonds()
	{
		ReturningPlayer(4); // level 4 unlocks objectives, and the level-ups gave 15 diamonds
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		ObjectiveModel objectives = TestScene.Model<ObjectiveModel>();

		ObjectiveInfo money = objectives.objectiveA;
		ObjectiveInfo bossKill = objectives.objectiveB;
		Assert.Equal(ObjectiveCategory.Money, money.objectiveCategory);
		// Adding exactly the objective's total progress makes it collectable.
		player.AddGold(money.totalProgress);
		Assert.True(money.isCollectable());

		EngineHost.Press(TestScene.Model<HUD>().objectivesButton.gameObject);
		EngineHost.Run(2);
		ObjectiveContainer[] containers = All<ObjectiveContainer>();
		// Three objective containers are expected in the panel.
		Assert.Equal(3, containers.Length);
		ObjectiveContainer moneyContainer = Array.Find(containers, c => c.objInfo == money);
		int gold = player.gold;
		int xp = player.xp;
		// For a collectable objective this one button collects: it pays the coins and XP and puts
		// a new objective in the slot.
		EngineHost.Press(moneyContainer.skipCollectButton.gameObject);

		Assert.Equal(gold + money.rewardCoin, (int)player.gold);
		Assert.Equal(xp + money.rewardXP, (int)player.xp);
		Assert.NotSame(money, objectives.objectiveA);
		// The replacement is the newest objective, numbered 1.
		Assert.Equal(1, objectives.newestObjective);

		EngineHost.RunSeconds(2f);
		// The container is looked up again after the wait rather than reused from the earlier
		// array.
		ObjectiveContainer bossKillContainer = Array.Find(All<ObjectiveContainer>(), c => c.objInfo == bossKill);
		int diamonds = player.diamonds;
		Assert.False(bossKill.isCollectable());
		// On an objective that cannot be collected yet, the same button buys a skip for
		// skipDiamond diamonds.
		EngineHost.Press(bossKillContainer.skipCollectButton.gameObject);

		Assert.Equal(diamonds - bossKill.skipDiamond, (int)player.diamonds);
		Assert.NotSame(bossKill, objectives.objectiveB);
	}

	[Fact]
	public void Objectives_BelowLevel4NothingCounts_ShortOfDiamondsSkipIsRefused()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		ObjectiveModel objectives = TestScene.Model<ObjectiveModel>();
		ObjectiveController controller = TestScene.Model<ObjectiveController>();

		// At level 1 the money objective ignores earned gold, so its progress stays 0.
		player.AddGold(1000);
		Assert.Equal(0, objectives.objectiveA.currentProgress);

		// 600 XP from level 1 is 100 + 200 + 300, which lands exactly on level 4, where objectives
		// count.
		player.AddXP(600);
		// Sets the balance to skipDiamond - 1, one diamond short of the skip.
		player.AddDiamond(-(int)player.diamonds + objectives.objectiveB.skipDiamond - 1);
		ObjectiveInfo slotB = objectives.objectiveB;
		Assert.False(controller.PayToSkipObjective(slotB));

		// The refused skip takes nothing, keeps the same objective in slot B and opens the diamond
		// funding panel instead.
		Assert.Equal(slotB.skipDiamond - 1, (int)player.diamonds);
		Assert.Same(slotB, objectives.objectiveB);
		Assert.NotNull(Find<DiamondFundingPanel>());
	}

	#endregion

	#region J34 map, J35 stage and boss

	/// <summary>
	/// Taps the Stage1 building on the map and Play on its panel, then waits out the loading screen.
	/// </summary>
	static MapBuildingInfoPanelScript PlayStage1FromTheMap()
	{
		// Opens the Stage1 building's info panel.
		EngineHost.Press(TestScene.Model<MapController>().currentMap.mapBuilding1.mapButton.gameObject);
		MapBuildingInfoPanelScript panel = Find<MapBuildingInfoPanelScript>();
		EngineHost.Press(panel.playButton.gameObject);
		// Two seconds cover the loading screen.
		EngineHost.RunSeconds(2f);
		return panel;
	}

	[Fact]
	public void Map_ShownAtStartOnTheMap_AndTheMapButtonGoesBackToItFromAStage()
	{
		GameController game = ReturningPlayer(3);
		EngineHost.Run(2);
		MapController mapController = TestScene.Model<MapController>();
		Assert.Equal(GameState.Map, game.currentGameState);
		Assert.Equal(MapID.Map1, mapController.currentMap.mapID);

		PlayStage1FromTheMap();
		Assert.Equal(GameState.InGame, game.currentGameState);
		Assert.Null(mapController.currentMap);
		// Subscribed only after reaching the stage, so the list records just the way back.
		List<GameState> states = new List<GameState>();
		game.GameStateUpdatedDelegate += states.Add;

		EngineHost.Press(TestScene.Model<HUD>().mapButton.gameObject);
		EngineHost.RunSeconds(2f);

		// Exactly one state change, to Map; the asserts after it check that one map exists and no
		// stage is left.
		Assert.Equal(new[] { GameState.Map }, states);
		Assert.Equal(MapID.Map1, mapController.currentMap.mapID);
		Assert.Single(All<MapScript>());
		Assert.Null(TestScene.Model<StageController>().currentStage);
	}

	[Fact]
	public void MapModel_ViewedMaps_AreSavedAndLoadedBack()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		TestScene.Model<MapModel>().GetMapInfo(MapID.Map1).SetViewed();
		// The viewed flag only comes back because it is written to the save before the relaunch.
		TestScene.Model<SaveModel>().Save(true);

		TestScene.Relaunch();
		EngineHost.Run(2);

		Assert.True(TestScene.Model<MapModel>().GetMapInfo(MapID.Map1).hasBeenViewed);
	}

	[Fact]
	public void MapBuilding_PlayOnTheStagePanel_LoadsTheStage_InGame()
	{
		GameController game = ReturningPlayer(3);
		EngineHost.Run(2);
		Assert.Equal(GameState.Map, game.currentGameState);

		MapBuildingInfoPanelScript panel = PlayStage1FromTheMap();

		Assert.Equal(GameState.InGame, game.currentGameState);
		Assert.Equal(StageID.Stage1, TestScene.Model<StageController>().currentStage.stageID);
		Assert.Null(TestScene.Model<MapController>().currentMap);
		// The == operator is Unity's, which is true for a destroyed object; Assert.Null would fail
		// because the C# reference itself is still set.
		Assert.True(panel == null);
	}

	#endregion

	#region J31 crown boss

	[Fact]
	public void CrownBoss_BeatenWithTheServersConsent_GivesTheDaysReward_AndIsDoneForToday()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		CrownBossModel crown = TestScene.Model<CrownBossModel>();
		// A returning player who has never beaten the crown boss starts at day 1 and can fight
		// him.
		Assert.Equal(1, crown.currentCrownBossDay);
		Assert.True(crown.IsCrownBossAvailable());
		int gold = player.gold;

		// What the answer "valid" of /player/validate_crown_boss runs.
		crown.BeatCrownBoss();

		Assert.Equal(gold + 500, (int)player.gold); // day 1 of CrownBossRewardInfo: 500 gold
		Assert.NotNull(Find<CrownBossRewardPanel>());
		Assert.Equal(1, crown.lastDefeatedCrownBossDay);
		// The win also moves the boss customization on to 1.
		Assert.Equal(1, crown.currentBossCustomization);
		Assert.False(crown.IsCrownBossAvailable());

		TestScene.Model<SaveModel>().Save(true);
		TestScene.Relaunch();
		EngineHost.Run(2);
		crown = TestScene.Model<CrownBossModel>();
		// After the relaunch the win still counts for today, so the boss stays unavailable and the
		// day stays 1.
		Assert.False(crown.IsCrownBossAvailable());
		Assert.Equal(1, crown.currentCrownBossDay);
		Assert.Equal(1, crown.currentBossCustomization);
	}

	[Fact]
	public void CrownBoss_NextDayIsDay2_AMissedDayStartsOverAtDay1()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		TestScene.Model<CrownBossModel>().BeatCrownBoss();
		SaveModel saveModel = TestScene.Model<SaveModel>();
		saveModel.Save(true);
		SaveFile save = saveModel.GetCurrentSaveFile();

		// The player comes back the next day: the win is dated yesterday.
		saveModel.ModifySaveFile(save, "CrownBossModel", "lastDefeatedCrownBossDate", DateTime.UtcNow.AddDays(-1).Ticks);
		saveModel.ReplaceSaveFile(save);
		TestScene.Relaunch();
		EngineHost.Run(2);
		// The model is fetched again because the relaunch builds new models.
		CrownBossModel crown = TestScene.Model<CrownBossModel>();
		Assert.True(crown.IsCrownBossAvailable());
		// A win dated yesterday continues the streak: day 2 is open.
		Assert.Equal(2, crown.currentCrownBossDay);

		saveModel = TestScene.Model<SaveModel>();
		save = saveModel.GetCurrentSaveFile();
		// Or comes back a day later than that, having missed a day.
		saveModel.ModifySaveFile(save, "CrownBossModel", "lastDefeatedCrownBossDate", DateTime.UtcNow.AddDays(-2).Ticks);
		saveModel.ReplaceSaveFile(save);
		TestScene.Relaunch();
		EngineHost.Run(2);
		// A gap of two days resets the streak to day 1.
		Assert.Equal(1, TestScene.Model<CrownBossModel>().currentCrownBossDay);
	}

	[Fact]
	public void CrownBoss_WithoutTheServer_EngageIsRefused_AndAWinGivesNoRewardButCanBeRetried()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		CrownBossModel crown = TestScene.Model<CrownBossModel>();
		CrownBossController controller = TestScene.Model<CrownBossController>();
		EngineHost.RunSeconds(1f);

		// With no server connection, the battle is refused and never starts.
		controller.EngageCrownBossBattle();
		Assert.False(controller.isCrownBattle);
		Assert.True(AlertShown("CROWN_BOSS_NEEDS_INTERNET"));

		int gold = player.gold;
		// Asks the server to confirm the win; the error arrives from another thread, hence the
		// wait.
		crown.VerifyCrownBossBeat();
		Assert.True(WaitFor(() => AlertShown("CROWN_BOSS_ERROR")));
		// An unconfirmed win pays nothing and leaves the boss open for another try.
		Assert.Equal(gold, (int)player.gold);
		Assert.True(crown.IsCrownBossAvailable());
		Assert.Equal(0, crown.lastDefeatedCrownBossDay);
	}

	#endregion

	#region J32 fairy

	[Fact]
	public void Fairy_CoinsBonus_CreditsItsGold()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		int gold = player.gold;
		// A roll below 0.5 picks the first FairyInfo row, Coins (magnitude 100).
		int seed = 0;
		do
		{
			// Each seed is tried by drawing one value right after seeding it; the loop stops at
			// the first seed whose first draw is below 0.5.
			UnityEngine.Random.InitState(++seed);
		}
		while (UnityEngine.Random.Range(0f, 1f) >= 0.5f);
		// Reseeding makes the game's next Range(0, 1) draw repeat that same value.
		UnityEngine.Random.InitState(seed);

		// What the fairy's chest does when it lands.
		TestScene.Model<FairyController>().ActivateRandomFairyPowerUp(Vector3.zero);
		Assert.Equal(gold + 80, (int)player.gold); // past 20 dropped coins the rest is credited at once
		// Fifteen seconds let the dropped coins be collected, which brings the total to the full
		// 100.
		EngineHost.RunSeconds(15f);

		Assert.Equal(gold + 100, (int)player.gold);
		Assert.Empty(DroppedItem.allDroppedItems);
	}

	/// <summary>
	/// A reward behind a video asks first; the player who declines closes the panel with its close
	/// button once it may be cancelled, and the reward is dropped.
	/// </summary>
	[Fact]
	public void Fairy_AVideoRewardsPanelClosesWithItsCloseButton()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		// Replaces the Coins entry with one whose reward comes behind a video.
		TestScene.Model<FairyModel>().allFairyInfo[FairyBonusID.Coins] = new FairyBonusInfo(FairyBonusID.Coins, 0, 100, 1f, true);
		int gold = TestScene.Model<PlayerModel>().gold;

		TestScene.Model<FairyController>().ActivateRandomFairyPowerUp(Vector3.zero);
		// The panel is found before the wait, because the close button is pressed only after it
		// may be cancelled.
		FairyVideoPanel panel = Find<FairyVideoPanel>();
		EngineHost.RunSeconds(2f);
		EngineHost.Press(panel.bigCloseButton.gameObject);
		EngineHost.RunSeconds(1f);

		// After closing it no panel remains and no gold was given.
		Assert.Null(Find<FairyVideoPanel>());
		Assert.Equal(gold, (int)TestScene.Model<PlayerModel>().gold);
	}

	#endregion

	#region J36 player info, J40 Facebook

	[Fact]
	public void PlayerInfo_ShowsLevelXpMapsAndTheCreateAccountButton()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		// 150 XP at level 3 is reflected in the panel as 150 of 300.
		TestScene.Model<PlayerModel>().AddXP(150);

		// Collects any errors logged while the panel opens.
		List<string> errors = TestScene.ErrorsWhile(() => PressPlayerInfoButton());

		Assert.Empty(errors);
		PlayerInfoPanel panel = Find<PlayerInfoPanel>();
		Assert.Equal("Lvl 3", panel.levelText.text);
		Assert.Equal("150/300", panel.xpText.text);
		Assert.Equal("1/2", panel.mapsUnlockedText.text);
		// Without an account, the account details are hidden, Create is shown and Edit is hidden.
		Assert.False(panel.playerAccountInfo.activeSelf);
		Assert.True(panel.createAccountButton.gameObject.activeSelf);
		Assert.False(panel.editAccountButton.gameObject.activeSelf);
	}

	[Fact]
	public void Facebook_LinkFromPlayerInfo_SignInCancelled_StaysUnlinked()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		AccountModel account = TestScene.Model<AccountModel>();
		// Gives the player a login name before opening the panel.
		account.loginName = "player1";
		PressPlayerInfoButton();
		PlayerInfoPanel panel = Find<PlayerInfoPanel>();

		EngineHost.Press(panel.facebookButton.gameObject);
		EngineHost.RunSeconds(1f);

		// The Facebook sign-in does not complete here, so the link-failure alert is shown and
		// nothing gets linked.
		Assert.True(AlertShown("FB_LINK_FAIL"));
		Assert.False(FacebookController.IsLoggedIn());
		Assert.False(account.isLinkedToFacebook);
	}

	#endregion

	#region J37 options

	[Fact]
	public void Options_SoundLevelsChatAndPushNotifications_AreKeptInTheSave()
	{
		GameController game = ReturningPlayer(3);
		EngineHost.Run(2);
		GameModel gameModel = TestScene.Model<GameModel>();
		Assert.Equal(SoundLevel.Medium, gameModel.mainSoundLevel);
		EngineHost.Press(TestScene.Model<HUD>().optionsButton.gameObject);
		EngineHost.Run(1);
		OptionPanel options = Find<OptionPanel>();

		// One press moves the main volume from Medium to High and switches the audio mixer to the
		// snapshot of that name.
		EngineHost.Press(options.mainVolumeButton.gameObject);
		Assert.Equal(SoundLevel.High, gameModel.mainSoundLevel);
		Assert.Equal("High", AudioController.instance.soundMixer.currentSnapshot.name);
		EngineHost.Press(options.bossVolumeButton.gameObject);
		// Two presses on the boss volume end at Mute.
		EngineHost.Press(options.bossVolumeButton.gameObject);
		Assert.Equal(SoundLevel.Mute, gameModel.bossSoundLevel);
		EngineHost.Press(options.bossChatButton.gameObject);
		EngineHost.Press(options.notificationButton.gameObject);
		Assert.False(TestScene.Model<PlayerModel>().optionPushNotifications);

		// No Save call is made here; the pause, and the four seconds after it, let the game write
		// its save before the relaunch.
		EngineHost.SendApplicationPause(true);
		EngineHost.RunSeconds(4f);
		TestScene.Relaunch();
		EngineHost.Run(2);

		gameModel = TestScene.Model<GameModel>();
		Assert.Equal(SoundLevel.High, gameModel.mainSoundLevel);
		Assert.Equal(SoundLevel.Mute, gameModel.bossSoundLevel);
		Assert.False(gameModel.bossChatOn);
		Assert.False(TestScene.Model<PlayerModel>().optionPushNotifications);
	}

	#endregion

	#region J38 account

	static LoginPanelScript OpenAccountPanel()
	{
		// Options, then its account button, then the login panel's normal button: the path a
		// player takes to the account form.
		EngineHost.Press(TestScene.Model<HUD>().optionsButton.gameObject);
		EngineHost.Run(1);
		EngineHost.Press(Find<OptionPanel>().accountButton.gameObject);
		EngineHost.Run(1);
		LoginPanelScript login = Find<LoginPanelScript>();
		EngineHost.Press(login.normalButton.gameObject);
		return login;
	}

	[Fact]
	public void CreateAccount_ServerNotReached_ShowsTheErrorAndStaysWithoutAccount()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		EngineHost.RunSeconds(1f);
		LoginPanelScript login = OpenAccountPanel();
		login.LoginNameText.Text = "player1";
		login.PasswordText.Text = "secret1";
		login.PasswordConfirmText.Text = "secret1";
		login.EmailText.Text = "player1@mail.example.com";

		// The form's fields are valid, so the request is sent and fails at the unreachable server.
		EngineHost.Press(login.yesButton.gameObject);

		// The error text's key is the plain English phrase itself.
		Assert.True(WaitFor(() => AlertShown("Couldn't connect to server")));
		Assert.False(AccountModel.AccountExists());
		// No account file exists and the auth token stays empty.
		Assert.Equal(string.Empty, TestScene.Model<AccountModel>().authToken);
	}

	[Fact]
	public void CreateAccount_BadNamePasswordOrEmail_IsRefusedBeforeAnyRequest()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		EngineHost.RunSeconds(1f);
		// Each row holds the name, password, confirmation, email and the alert key expected.
		string[][] cases =
		{
			new[] { "abc", "secret1", "secret1", "", "USERNAME_TOO_SHORT" },
			new[] { "player 1", "secret1", "secret1", "", "ALPHANUMERIC_ONLY" },
			new[] { "player1", "secret1", "secret2", "", "PASSWORD_NO_MATCH" },
			new[] { "player1", "secret1", "secret1", "not-an-email", "INVALID_EMAIL" },
		};
		foreach (string[] input in cases)
		{
			foreach (AlertPanelScript panel in All<AlertPanelScript>())
			{
				// The previous case's alerts are destroyed, and a frame is run because Destroy
				// takes effect at the frame's end, so an old alert cannot satisfy the next check.
				UnityEngine.Object.Destroy(panel.gameObject);
			}
			EngineHost.Run(1);
			LoginPanelScript login = OpenAccountPanel();
			login.LoginNameText.Text = input[0];
			login.PasswordText.Text = input[1];
			login.PasswordConfirmText.Text = input[2];
			login.EmailText.Text = input[3];

			EngineHost.Press(login.yesButton.gameObject);
			EngineHost.RunSeconds(1f);

			List<string> alerts = AlertTexts();
			Assert.Contains(Localized(input[4]), alerts);
			// With no connection error among the alerts, the refusal came before any request was
			// sent.
			Assert.DoesNotContain(Localized("Couldn't connect to server"), alerts);
		}
		Assert.False(AccountModel.AccountExists());
	}

	#endregion

	#region J39 cloud save

	static void RecoverAccountAnswer(LoginPanelScript login, Dictionary<string, object> answer)
	{
		// Reaches the panel's non-public response handler by name, to hand it a server answer
		// directly.
		MethodInfo handler = typeof(LoginPanelScript).GetMethod("RecoverAccountReponseHandler", BindingFlags.Instance | BindingFlags.NonPublic);
		try
		{
			handler.Invoke(login, new object[] { new ServerResponse(answer) });
		}
		catch (TargetInvocationException e)
		{
			// Rethrows the handler's own exception so that callers, such as ThrowsAny, see it
			// instead of the reflection wrapper.
			throw e.InnerException;
		}
	}

	[Fact]
	public void CloudSave_TheUploadedStringRestoresThatSave_WithTheAccountFromTheServer()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		player.AddGold(1234);
		int uploadedGold = player.gold;
		// What the upload button sends as "content".
		SaveModel saveModel = TestScene.Model<SaveModel>();
		saveModel.Save(true);
		// Captured while the gold includes the 1234 just added.
		string content = saveModel.GetEncryptedStringFromSaveFile();
		// The local save is then made to differ, so the relaunch shows which of the two saves won.
		player.AddGold(-1000);
		saveModel.Save(true);

		// The answer of /account/recover, handled by the login panel in AccountRecovery mode.
		LoginPanelScript login = TestScene.Model<PanelModel>().CreateLoginPanel(LoginPanelMode.AccountRecovery);
		Dictionary<string, object> answer = new Dictionary<string, object>
		{
			{ "save_file", content }, { "auth_token", "token1" }, { "login_name", "player1" },
			{ "email", "player1@mail.example.com" }, { "facebook_id", "" },
		};
		RecoverAccountAnswer(login, answer);
		// The restore asks the player to restart.
		Assert.True(AlertShown("RESTART_GAME"));
		saveModel.Save(); // later saves of this session must not overwrite the restored file
		EngineHost.SendApplicationPause(true);
		EngineHost.RunSeconds(4f);

		TestScene.Relaunch();
		EngineHost.Run(2);
		// The relaunch shows the uploaded gold, level 3, and the login name and token from the
		// server's answer.
		Assert.Equal(uploadedGold, (int)TestScene.Model<PlayerModel>().gold);
		Assert.Equal(3, (int)TestScene.Model<PlayerModel>().level);
		AccountModel account = TestScene.Model<AccountModel>();
		Assert.Equal("player1", account.loginName);
		Assert.Equal("token1", account.authToken);
	}

	[Fact]
	public void CloudSave_UploadWithoutTheServerFails_AndADamagedDownloadLeavesTheLocalSave()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		EngineHost.RunSeconds(1f);
		TestScene.Model<AccountModel>().loginName = "player1";
		EngineHost.Press(TestScene.Model<HUD>().optionsButton.gameObject);
		EngineHost.Run(1);
		EngineHost.Press(Find<OptionPanel>().fileTransferButton.gameObject);
		EngineHost.Run(1);

		EngineHost.Press(Find<FileTransferPanelScript>().uploadButton.gameObject);
		// The upload has no server to reach; the failure alert arrives from another thread.
		Assert.True(WaitFor(() => AlertShown("UPLOAD_FAILED")));

		int gold = TestScene.Model<PlayerModel>().gold;
		LoginPanelScript login = TestScene.Model<PanelModel>().CreateLoginPanel(LoginPanelMode.AccountRecovery);
		Dictionary<string, object> answer = new Dictionary<string, object>
		{
			{ "save_file", "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA" }, { "auth_token", "token1" },
			{ "login_name", "player1" }, { "email", "" }, { "facebook_id", "" },
		};
		// A save_file that does not decode makes the handler throw.
		Assert.ThrowsAny<Exception>(() => RecoverAccountAnswer(login, answer));
		TestScene.Relaunch();
		EngineHost.Run(2);
		// The local save is left as it was: the relaunch shows the same gold.
		Assert.Equal(gold, (int)TestScene.Model<PlayerModel>().gold);
	}

	#endregion

	#region J41 friends and chat

	[Fact]
	public void Chat_MessagesFromTheServer_AddAFriend_AChatLine_AndStatusChanges()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		TestScene.Model<AccountModel>().loginName = "player1";
		FriendsController friends = TestScene.Model<FriendsController>();

		// friend_added creates the friend with the status given in its data.
		ServerSends(BackgroundMessageInTypes.message, Payload("friend_added", "friend2", null, new Dictionary<string, object> { { "status", "online" } }));
		FriendsInfo friend = friends.GetFriendsInfo("friend2");
		Assert.NotNull(friend);
		Assert.Equal(FriendStatus.Online, friend.status);

		ServerSends(BackgroundMessageInTypes.message, Payload("direct_message", "friend2", null, new Dictionary<string, object> { { "message", "hello there" } }));
		// The same FriendsInfo object is updated in place: one chat line, counted as one new chat.
		Assert.Single(friend.chatList);
		Assert.Equal(1, friend.newChat);

		ServerSends(BackgroundMessageInTypes.message, Payload("friend_offline", "friend2", null, new Dictionary<string, object>()));
		Assert.Equal(FriendStatus.Offline, friend.status);
	}

	/// <summary>
	/// Without an account the friends button first asks for one: the prompt's OK opens the account
	/// creation panel. The prompt is shown once; the next press opens that panel at once.
	/// </summary>
	[Fact]
	public void FriendsButton_WithoutAnAccount_PromptsOnce_ItsOkOpensAccountCreation()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		// The HUD's multiplayer button is the friends button.
		GameObject friendsButton = TestScene.Model<HUD>().multiplayerButton.gameObject;

		EngineHost.Press(friendsButton);
		EngineHost.Run(1);
		Assert.True(AlertShown("ACCOUNT_CREATION_PANEL_PROMPT_DESC"));
		Assert.Null(Find<LoginPanelScript>());
		// The prompt is picked out by its description text, and its yes button is pressed.
		EngineHost.Press(Array.Find(All<AlertPanelScript>(), panel => panel.description.text == Localized("ACCOUNT_CREATION_PANEL_PROMPT_DESC")).yesButton.gameObject);
		// Thirty frames let the prompt close and the login panel open.
		EngineHost.Run(30);
		Assert.False(AlertShown("ACCOUNT_CREATION_PANEL_PROMPT_DESC"));
		Assert.NotNull(Find<LoginPanelScript>());

		UnityEngine.Object.Destroy(Find<LoginPanelScript>().gameObject);
		EngineHost.Run(1);
		EngineHost.Press(friendsButton);
		EngineHost.Run(1);
		// The second press skips the prompt and opens the login panel at once.
		Assert.False(AlertShown("ACCOUNT_CREATION_PANEL_PROMPT_DESC"));
		Assert.NotNull(Find<LoginPanelScript>());
	}

	#endregion

	#region J42 multiplayer room

	[Fact]
	public void Room_CreatedForAFriendlyParty_KeepsItsOptions_AndAHostChangeKeepsTheRest()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		TestScene.Model<AccountModel>().loginName = "player1";
		// Static and cleared in Dispose.
		BackgroundMessageController.loginCredentials = "player1";
		MultiplayerController multiplayer = MultiplayerController.instance;
		BackgroundMessageController messages = TestScene.Model<BackgroundMessageController>();

		// The createRoom request, as the controller logs it before sending (the socket is not connected).
		string request = null;
		// Captures the create_room request from the log, because the socket is not connected and
		// nothing is actually sent.
		Action<LogType, string> log = (type, text) =>
		{
			if (text.Contains("Type=create_room"))
			{
				request = text;
			}
		};
		EngineHost.OnLog += log;
		multiplayer.JoinFriendlyRoom(null);
		EngineHost.OnLog -= log;
		Assert.Equal(RoomState.JoiningFriendly, multiplayer.roomState);
		// The server answers createRoom with the room and the options it was sent, through JSON.
		string sent = request.Substring(request.IndexOf("Data=") + 5).TrimEnd(']');
		Dictionary<string, object> options = (Dictionary<string, object>)MiniJSON.Json.Deserialize(sent);
		// The options are echoed back as the server's createRoom answer, so the room is built from
		// the same options that were sent.
		ServerSends(BackgroundMessageInTypes.createRoom, Payload("create_room", "player1", "room1", options));

		Assert.Equal(RoomState.InFriendly, multiplayer.roomState);
		Assert.Equal("room1", multiplayer.GetCurrentRoomId());
		RoomOptions roomOptions = messages.GetRoomOptions("room1");
		Assert.True(roomOptions.TrackUsers);
		Assert.Equal(MultiplayerController.MAX_PLAYERS, roomOptions.MaxUsers);
		// The expiration is int.MaxValue and the player list holds only the creator.
		Assert.Equal(int.MaxValue, roomOptions.Expiration);
		Assert.Equal(new[] { "player1" }, messages.GetRoomPlayerList("room1"));

		ServerSends(BackgroundMessageInTypes.message, Payload("change_host", "friend2", "room1", new Dictionary<string, object>()));
		roomOptions = messages.GetRoomOptions("room1");
		// After change_host from another player, the host read back is still player1, and the
		// other options are kept.
		Assert.Equal("player1", roomOptions.Host);
		Assert.Equal(MultiplayerController.MAX_PLAYERS, roomOptions.MaxUsers);
		Assert.True(roomOptions.TrackUsers);
	}

	[Fact]
	public void Room_JoinRefusedByTheServer_ReportsFailure_AndLeavesNoRoom()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		TestScene.Model<AccountModel>().loginName = "player1";
		MultiplayerController multiplayer = MultiplayerController.instance;
		List<bool> results = new List<bool>();

		// The result callback collects every join outcome.
		multiplayer.JoinFriendlyRoom("room9", results.Add);
		ServerSends(BackgroundMessageInTypes.joinRoom, Payload("join_room", "player1", "room9", new Dictionary<string, object> { { "joined", false } }));

		// A refused join reports false exactly once and leaves the player in no room at all.
		Assert.Equal(new[] { false }, results);
		Assert.Equal(RoomState.SinglePlayer, multiplayer.roomState);
		Assert.False(multiplayer.isInRoom);
		Assert.False(TestScene.Model<BackgroundMessageController>().IsInRoom("room9"));
	}

	#endregion

	#region J43 rate the game

	[Fact]
	public void RateGame_FiveStarsOpensTheStorePage_FewerOpenTheFeedbackForm()
	{
		ReturningPlayer(3);
		EngineHost.Run(2);
		EngineHost.Press(TestScene.Model<HUD>().optionsButton.gameObject);
		EngineHost.Run(1);
		EngineHost.Press(Find<OptionPanel>().rateButton.gameObject);
		EngineHost.Run(1);
		RateGamePanel panel = Find<RateGamePanel>();

		// Index 2 is three stars: the feedback form opens in place of the rating view, and no URL
		// is opened.
		EngineHost.Press(panel.rateButtons[2].gameObject);
		Assert.True(panel.FeedbackGO.activeSelf);
		Assert.False(panel.RateGameGO.activeSelf);
		Assert.Empty(EngineHost.OpenedUrls);

		// Index 4 is five stars: exactly one store URL is opened.
		EngineHost.Press(panel.rateButtons[4].gameObject);
		Assert.Single(EngineHost.OpenedUrls);
		Assert.StartsWith("market://details?id=", EngineHost.OpenedUrls[0]);
		EngineHost.RunSeconds(2f);
		// Unity's == is true for the destroyed panel.
		Assert.True(panel == null);
	}

	#endregion

	#region J45 interstitial ads

	[Fact]
	public void BossKill_ByAPlayerWhoNeverPaid_AsksForAnInterstitial2sLater_NoneIsShown()
	{
		GameController game = ReturningPlayer(3);
		EngineHost.Run(2);
		AdsModel ads = TestScene.Model<AdsModel>();
		FieldInfo chance = typeof(AdsModel).GetField("bossDeathAdChance", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo lastShown = typeof(AdsModel).GetField("lastAdsShownTime", BindingFlags.Instance | BindingFlags.NonPublic);
		List<AdsModel.VideoTrigger> watched = new List<AdsModel.VideoTrigger>();
		ads.VideoWatchedDelegate += watched.Add;
		// A roll at or above the chance: no ad this time, and the chance grows.
		UnityEngine.Random.InitState(1);
		float before = (float)chance.GetValue(ads);

		// Invoked directly, as if the boss had just died.
		game.BossKilledDelegate(BossID.JoeOffice);
		EngineHost.RunSeconds(1.5f);
		// At 1.5 seconds the chance is still unchanged, because the ad is asked for about two
		// seconds after the kill.
		Assert.Equal(before, (float)chance.GetValue(ads));
		EngineHost.RunSeconds(1f);

		bool shown = (DateTime)lastShown.GetValue(ads) != DateTime.MinValue;
		float after = (float)chance.GetValue(ads);
		// Either an ad was attempted and its time recorded, or the roll missed and the chance
		// grew; in both cases no video may report being watched.
		Assert.True(shown || after > before);
		Assert.Empty(watched);
	}

	#endregion
}
