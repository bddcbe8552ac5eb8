/*
 * These tests drive the map, its selector, boss battles, finishers, stage features, level-ups, the
 * inventory and local notifications through the scene TestScene builds and the frames EngineHost
 * steps. They assert on the models TestScene.Model returns. Helpers restore a level-3 player saved
 * in a given GameState, press buttons and advance simulated time. StartBattleOnStage1 and Kill
 * chain together, so a test can start a battle from the map and end it through the boss's own
 * damage path. Each test builds its scene before anything else, and most then run simulated
 * seconds so panels, spawns and rewards settle before asserting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

/// <summary>
/// The map and its selector, a stage and boss picked on a building, boss battles, finishers, stage
/// features, level-ups, inventory cells, custom boss slots and local notifications (J7, J14-J16,
/// J22, J34, J35, J44), through the start's scene and placeholders.
/// </summary>
public class MapTests
{
	/// <summary>
	/// Returns the first live object of type T, or null when there is none; tests rely on the null
	/// case to show that a panel has closed.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	static PlayerModel Player
	{
		get { return TestScene.Model<PlayerModel>(); }
	}

	/// <summary>
	/// A player at level 3 past the intro, saved in that state (on the map, or in Stage1 with
	/// JoeOffice, beaten in the intro), who starts the app again.
	/// </summary>
	static GameController ReturningPlayer(GameState state)
	{
		GameController game = TestScene.ReturningPlayer(3, state);
		// Two simulated seconds let the relaunched map or stage load and spawn its boss before
		// callers inspect it.
		EngineHost.RunSeconds(2f);
		return game;
	}

	static void PressMapButton(MapID map)
	{
		// Picks the selector button whose map info carries the requested MapID; the second run
		// afterwards lets the chosen map load or its locked panel appear.
		MapSelectorButtonScript button = Array.Find(UnityEngine.Object.FindObjectsOfType(typeof(MapSelectorButtonScript)), b => ((MapSelectorButtonScript)b).buttonMapInfo.mapID == map) as MapSelectorButtonScript;
		EngineHost.Press(button.mapButton.gameObject);
		EngineHost.RunSeconds(1f);
	}

	/// <summary>
	/// On the map, taps Stage1's building and Play on its panel (LennieSecurity, not yet beaten, is
	/// picked), which starts a boss battle.
	/// </summary>
	static BossScript StartBattleOnStage1()
	{
		EngineHost.Press(TestScene.Model<MapController>().currentMap.mapBuilding1.mapButton.gameObject);
		// The info panel exists only after the building press opens it, so it is looked up after
		// that press; the two seconds let the stage load and the battle begin.
		EngineHost.Press(Find<MapBuildingInfoPanelScript>().playButton.gameObject);
		EngineHost.RunSeconds(2f);
		return TestScene.Model<BossController>().GetLocalBoss();
	}

	/// <summary>
	/// Brings the boss to death through the game's damage path, as a weapon's hit does.
	/// </summary>
	static void Kill(BossScript boss)
	{
		// Damage of currentHP + 1 always exceeds what is left, so one call kills at any HP: 250 HP
		// takes 251. The two frames let the death handling run.
		boss.AttackBoss(boss.currentHP + 1f, 1f, WoundID.None, WeaponID.Pencil, boss.head);
		EngineHost.Run(2);
	}

	static void Touch(Vector3 screen)
	{
		// Press and release go in separate frames, so input code sees the finger go down and then
		// come up.
		EngineHost.SetMouse(screen, true);
		EngineHost.Step();
		EngineHost.SetMouse(screen, false);
		EngineHost.Step();
	}

	[Fact]
	public void MapButton_FromAStage_OpensTheMapAndItsSelector()
	{
		GameController game = ReturningPlayer(GameState.InGame);
		// The returning player was saved in play, so the relaunch restores Stage1.
		Assert.Equal(StageID.Stage1, TestScene.Model<StageController>().currentStage.stageID);

		// The stage's boss goes with all he was doing (the timer of the line he greeted with).
		List<string> errors = TestScene.ErrorsWhile(() =>
		{
			// Errors logged while the map opens are collected, so the boss being torn down
			// mid-line shows up as a failure.
			EngineHost.Press(TestScene.Model<HUD>().mapButton.gameObject);
			EngineHost.RunSeconds(2f);
		});

		Assert.Empty(errors);
		Assert.Equal(GameState.Map, game.currentGameState);
		Assert.Equal(MapID.Map1, TestScene.Model<MapController>().currentMap.mapID);
		// The three buildings of Map1 lead to Stage1, Stage2 and Stage3, in the order
		// FindObjectsOfType returns them.
		Assert.Equal(new[] { StageID.Stage1, StageID.Stage2, StageID.Stage3 }, Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(MapBuildingScript)), b => ((MapBuildingScript)b).buildingStage));
		// Buttons with no map info are left out of the count.
		Assert.Equal(2, Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(MapSelectorButtonScript)), b => ((MapSelectorButtonScript)b).buttonMapInfo != null).Length);
	}

	[Fact]
	public void LockedMap_ShowsItsPanel_AndStaysOnTheMap()
	{
		ReturningPlayer(GameState.Map);

		// With no trophies added, Map2 is still locked.
		PressMapButton(MapID.Map2);

		Assert.NotNull(Find<MapLockedPanelScript>());
		Assert.Equal(MapID.Map1, TestScene.Model<MapController>().currentMap.mapID);
	}

	[Fact]
	public void MapUnlockedByTrophies_Loads_AndIsTheMapOfTheNextLaunch()
	{
		ReturningPlayer(GameState.Map);
		// Two trophies are what make Map2 reachable here.
		Player.AddBossTrophy();
		Player.AddBossTrophy();

		PressMapButton(MapID.Map2);
		Assert.Null(Find<MapLockedPanelScript>());
		Assert.Equal(MapID.Map2, TestScene.Model<MapController>().currentMap.mapID);
		Assert.Equal(StageID.Stage4, TestScene.Model<MapController>().currentMap.mapBuilding1.buildingStage);
		// Saving before the relaunch is what lets the next launch read Map2 as the last map.
		TestScene.Model<SaveModel>().Save(true);

		TestScene.Relaunch();
		EngineHost.RunSeconds(2f);
		Assert.Equal(MapID.Map2, TestScene.Model<MapController>().currentMap.mapID);
	}

	[Fact]
	public void BuildingPanel_Play_LoadsTheStageWithItsBoss_InABattle()
	{
		ReturningPlayer(GameState.Map);

		BossScript boss = StartBattleOnStage1();

		Assert.Equal(StageID.Stage1, TestScene.Model<StageController>().currentStage.stageID);
		Assert.Equal(BossID.LennieSecurity, boss.currentBossInfo.bossID);
		Assert.True(TestScene.Model<BossBattleController>().isDoingBattleSequence);
		// Battle HP is the base plus one increment, capped at bossMaxCapHP: base 100, increment 50
		// and cap 120 give 120.
		Assert.Equal(Math.Min(ServerVarsModel.bossBattleHP + ServerVarsModel.bossBattleHPIncrements, ServerVarsModel.bossMaxCapHP), boss.currentHP);
		Assert.NotNull(Find<BossBattleHUD>());
		Assert.NotNull(Find<BossBattleRedBorder>());
	}

	[Fact]
	public void BossBattle_LostOnTime_OffersRetry_ThenCancelGoesBackToTheMap()
	{
		GameController game = ReturningPlayer(GameState.Map);
		StartBattleOnStage1();

		// Running one second past battleTime lets the time limit expire, so the failed panel
		// appears; Yes restarts the battle.
		EngineHost.RunSeconds(ServerVarsModel.battleTime + 1f);
		EngineHost.Press(Find<BossBattleFailedPanelScript>().yesButton.gameObject);
		EngineHost.RunSeconds(1f);
		Assert.True(TestScene.Model<BossBattleController>().isDoingBattleSequence);
		Assert.Null(Find<BossBattleFailedPanelScript>());

		// The retried battle's full time runs out again; No then returns to the map.
		EngineHost.RunSeconds(ServerVarsModel.battleTime);
		EngineHost.Press(Find<BossBattleFailedPanelScript>().noButton.gameObject);
		EngineHost.RunSeconds(2f);

		Assert.Equal(GameState.Map, game.currentGameState);
		Assert.Equal(MapID.Map1, TestScene.Model<MapController>().currentMap.mapID);
		// A lost battle leaves the boss Unlocked, so it can be fought again.
		Assert.Equal(BossState.Unlocked, TestScene.Model<BossModel>().GetBossInfo(BossID.LennieSecurity).bossState);
	}

	[Fact]
	public void BossBattle_Won_GivesTrophyAndRewards_ShowsTheBanner_ThenTheNextFeature()
	{
		ReturningPlayer(GameState.Map);
		BossScript boss = StartBattleOnStage1();
		// Balances are captured after the battle starts, so only the win's rewards are measured.
		int trophies = Player.bossTrophies;
		int diamonds = Player.diamonds;
		int gold = Player.gold;

		Kill(boss);
		Assert.Equal(trophies + 1, (int)Player.bossTrophies);
		Assert.Equal(BossState.Defeated, TestScene.Model<BossModel>().GetBossInfo(BossID.LennieSecurity).bossState);
		Assert.NotNull(Find<BossBattleBannerScript>());

		// Twenty-four seconds outlast the banner and the reward payout that follows it.
		EngineHost.RunSeconds(24f);
		Assert.Null(Find<BossBattleBannerScript>());
		Assert.Equal(diamonds + 5, (int)Player.diamonds);
		// Gold is a lower bound because dropped coins collected meanwhile can add more.
		Assert.True(Player.gold >= gold + 100);
		// The win raises Stage1's unlocked features to 2, which shows the trash can.
		Assert.Equal(2, TestScene.Model<StageModel>().GetStageInfo(StageID.Stage1).unlockedFeatures);
		Assert.True(GameObject.Find("Feature3TrashCan").activeInHierarchy);
		Assert.False(TestScene.Model<BossBattleController>().isDoingBattleSequence);

		// The beaten boss is not fought again, and that refusal leaves the next battle free to start.
		TestScene.Model<BossBattleController>().StartBossBattle(boss, BossID.LennieSecurity);
		EngineHost.RunSeconds(1f);
		Assert.False(TestScene.Model<BossBattleController>().isDoingBattleSequence);
	}

	[Fact]
	public void BossBattle_WonWhenItMakesMap2Reachable_GrantsOneCustomBossSlot()
	{
		ReturningPlayer(GameState.Map);
		// One added trophy plus the trophy from the win makes the two that reach Map2.
		Player.AddBossTrophy();
		Assert.Equal(0, TestScene.Model<BossModel>().GetCustomBossCount());

		Kill(StartBattleOnStage1());

		Assert.Equal(2, TestScene.Model<MapModel>().UnlockedMapsCount);
		Assert.Equal(1, TestScene.Model<BossModel>().GetCustomBossCount());
		Assert.False(TestScene.Model<BossBattleController>().isDoingBattleSequence);
	}

	[Fact]
	public void SeventhKill_StartsAFinisher_TapSwipeAndMashPayTheReward()
	{
		ReturningPlayer(GameState.InGame);
		// Three unlocked features are set before the kills, and the finisher test relies on them.
		TestScene.Model<StageModel>().GetStageInfo(StageID.Stage1).SetUnlockedFeatures(3);
		BossScript boss = TestScene.Model<BossController>().GetLocalBoss();
		FinisherController finisher = TestScene.Model<FinisherController>();
		for (int kill = 1; kill < 7; kill++)
		{
			Kill(boss);
			boss.ReviveBoss();
			EngineHost.RunSeconds(1f);
		}
		Assert.False(finisher.isDoingFinisherSequence);

		Kill(boss);
		Assert.True(finisher.isDoingFinisherSequence);
		int gold = Player.gold;
		// The screen centre in pixels; integer division drops any odd half pixel.
		Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
		Touch(centre);
		EngineHost.RunSeconds(2f);
		Assert.True(Player.gold > gold);
		gold = Player.gold;
		// A 300-pixel upward drag, with press, move and release in separate frames, serves as the
		// swipe action.
		EngineHost.SetMouse(centre, true);
		EngineHost.Step();
		EngineHost.SetMouse(centre + 300f * Vector3.up, true);
		EngineHost.Step();
		EngineHost.SetMouse(centre + 300f * Vector3.up, false);
		EngineHost.Step();
		// Frames are stepped until the multi-tap input appears, capped at 300 so the loop cannot
		// hang.
		for (int frame = 0; frame < 300 && Find<MultiTapFinisherActionInput>() == null; frame++)
		{
			EngineHost.Step();
		}
		Assert.True(Player.gold > gold);
		gold = Player.gold;
		List<string> errors = TestScene.ErrorsWhile(() =>
		{
			Touch(centre);
			Touch(centre);
			EngineHost.RunSeconds(1f);
			Assert.True(finisher.isDoingFinisherSequence);

			// The mash pays per tap when its time is out (slowed by the kill cam), and its clip ends
			// the sequence after that; then the reward coins fall and are collected.
			EngineHost.RunSeconds(20f);
		});
		Assert.Empty(errors);
		Assert.False(finisher.isDoingFinisherSequence);
		Assert.Null(GameObject.Find("Blocker(Clone)"));
		// The lower bound is two taps at 10 coins each plus finisherRewardCoins; collected coins
		// may add more.
		Assert.True(Player.gold >= gold + 2 * 10 + ServerVarsModel.finisherRewardCoins);
	}

	[Fact]
	public void Thermostat_TouchedInStage1_BurnsTheBossForGold()
	{
		ReturningPlayer(GameState.InGame);
		GameObject thermostat = GameObject.Find("Feature2Thermostat");
		Assert.True(thermostat.activeInHierarchy);
		int gold = Player.gold;

		// A touch turns it hot or cold at random (only burns pay); this seed draws hot.
		UnityEngine.Random.InitState(2);
		// The thermostat's world position is converted to screen pixels, so the touch lands on it.
		Touch(Camera.main.WorldToScreenPoint(thermostat.transform.position));
		EngineHost.RunSeconds(20f);

		Assert.True(Player.gold > gold);
	}

	/// <summary>
	/// Stage1's trash can, shown with its second feature: each release shows one more paper ball, and
	/// a release on the full can throws them at the boss for gold and empties it.
	/// </summary>
	[Fact]
	public void TrashCan_ReleasesFillIt_TheNextThrowsPaperAtTheBossForGold()
	{
		ReturningPlayer(GameState.InGame);
		// Features are set, saved and relaunched, so Stage1 is rebuilt with the trash can active.
		TestScene.Model<StageModel>().GetStageInfo(StageID.Stage1).SetUnlockedFeatures(2);
		TestScene.Model<SaveModel>().Save(true);
		TestScene.Relaunch();
		EngineHost.RunSeconds(2f);
		Stage1TrashCan can = Find<Stage1TrashCan>();
		Assert.True(can.gameObject.activeInHierarchy);
		Vector3 at = Camera.main.WorldToScreenPoint(can.transform.position);
		int gold = Player.gold;

		// Each touch must show the next ball in trashBalls order.
		foreach (GameObject ball in can.trashBalls)
		{
			Touch(at);
			Assert.True(ball.activeSelf);
		}
		// Filling the can throws nothing.
		Assert.Null(Find<Stage1ThrownWeapon>());
		Touch(at);
		Assert.All(can.trashBalls, ball => Assert.False(ball.activeSelf));
		// The throw makes one thrown weapon per ball.
		Assert.Equal(can.trashBalls.Count, UnityEngine.Object.FindObjectsOfType(typeof(Stage1ThrownWeapon)).Length);
		EngineHost.RunSeconds(5f);

		Assert.True(Player.gold > gold);
	}

	[Fact]
	public void LevelUp_OnTheMap_ShowsItsPanel_OkPaysTheRewards()
	{
		ReturningPlayer(GameState.Map);
		int diamonds = Player.diamonds;
		int hearts = Player.hearts;

		// Adds exactly the XP still missing to reach LevelUpXP: 40 of 100 adds 60.
		Player.AddXP(Player.LevelUpXP - Player.xp);
		EngineHost.Run(1);
		LevelUpPanel panel = Find<LevelUpPanel>();
		// The rewards are not paid while the panel is open, only on OK.
		Assert.Equal(diamonds, (int)Player.diamonds);
		EngineHost.Press(panel.okButton.gameObject);
		EngineHost.RunSeconds(1f);

		Assert.Equal(diamonds + 5, (int)Player.diamonds);
		Assert.Equal(hearts + 1, (int)Player.hearts);
		Assert.Null(Find<LevelUpPanel>());
	}

	[Fact]
	public void Inventory_EveryCellSelectsAPart_ThatCanBeBoughtAndSold()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		// Ten thousand diamonds keep every purchase affordable, so a count of zero after Buy can
		// only mean the part is not for sale.
		Player.AddDiamond(10000);
		EngineHost.Press(TestScene.Model<HUD>().storePanel.GetComponent<StorePanel>().inventoryButton.gameObject);
		EngineHost.Run(2);
		InventoryPanel inventory = Find<InventoryPanel>();
		InventoryPanelItem[] cells = inventory.GetComponentsInChildren<InventoryPanelItem>();
		Assert.Equal(25, cells.Length);
		int notForSale = 0;

		// Each cell's part is bought at its shown price (but the badge, never sold for diamonds)
		// and sold back at its shown price.
		foreach (InventoryPanelItem cell in cells)
		{
			EngineHost.Press(cell.button.gameObject);
			int diamonds = Player.diamonds;
			int gold = Player.gold;
			EngineHost.Press(inventory.buyButton.gameObject);
			if (cell.itemCountText.text == "0")
			{
				notForSale++;
				continue;
			}
			Assert.Equal("1", cell.itemCountText.text);
			// Prices are parsed from the panel's text, so the shown price is the one charged.
			Assert.Equal(diamonds - int.Parse(inventory.buyPriceText.text), (int)Player.diamonds);
			EngineHost.Press(inventory.sellButton.gameObject);
			Assert.Equal("0", cell.itemCountText.text);
			Assert.Equal(gold + int.Parse(inventory.sellPriceText.text), (int)Player.gold);
		}
		Assert.Equal(1, notForSale);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	[Fact]
	public void Pause_SchedulesTheRetentionNotifications_ResumeClearsThem()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		// Cancelling first means only the notifications scheduled by the pause are counted.
		NotificationServices.CancelAllLocalNotifications();

		EngineHost.SendApplicationPause(true);
		EngineHost.Step();
		Assert.Equal(3, NotificationServices.scheduledLocalNotifications.Count);
		DateTime inTwoDays = DateTime.Now.AddDays(2);
		// The first notification fires two days out; the one-minute window absorbs the time
		// between scheduling and reading DateTime.Now.
		Assert.InRange(NotificationServices.scheduledLocalNotifications[0].fireDate, inTwoDays.AddMinutes(-1), inTwoDays);

		EngineHost.SendApplicationPause(false);
		EngineHost.Step();
		Assert.Empty(NotificationServices.scheduledLocalNotifications);
	}

	[Fact]
	public void NotificationOfTypeNone_IsNotScheduled()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		NotificationServices.CancelAllLocalNotifications();

		// A notification of type None is requested with a 60 delay and must not be scheduled.
		TestScene.Model<LocalNotificationController>().SetLocalNotification(60, "title", "body", LocalNotificationController.LocalNotificationType.None);

		Assert.Empty(NotificationServices.scheduledLocalNotifications);
	}

	[Fact]
	public void DroppedMapParts_ComeFromTheUnlockedMapsOwnParts_WhichAreNotCommon()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		WeaponModel weapons = TestScene.Model<WeaponModel>();
		// With only Map1 reachable, each of twenty draws must give Hedge.
		for (int draw = 0; draw < 20; draw++)
		{
			Assert.Equal(WeaponPartID.Hedge, weapons.GetCrownRewardRandomMapPart());
		}
		// Two trophies make Map2 reachable, which adds MapPart2 to the possible draws.
		Player.AddBossTrophy();
		Player.AddBossTrophy();

		for (int draw = 0; draw < 20; draw++)
		{
			WeaponPartID part = weapons.GetCrownRewardRandomMapPart();
			Assert.Contains(part, new[] { WeaponPartID.Hedge, WeaponPartID.MapPart2 });
			Assert.False(WeaponModel.IsCommonWeaponPart(part));
		}
		// Gold counts as common, so IsCommonWeaponPart is not false for every part.
		Assert.True(WeaponModel.IsCommonWeaponPart(WeaponPartID.Gold));
	}
}
