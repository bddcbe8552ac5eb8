using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A new game's core loop as a player reaches it, through the start's scene and placeholders: the
/// intro to the boss and the Pencil tutorial, hits for gold with the Pencil, a bought Shotgun and a
/// Machete dragged into him, the boss's death, dropped coins and revival, the heart, the reset
/// button, the ad chance after a kill and a damaged save that opens from its newest backup; then
/// the kill cam's end.
/// </summary>
public class CoreLoopTests : IDisposable
{
	public void Dispose()
	{
		Time.timeScale = 1f;
		EngineHost.Reset();
	}

	static void Tap(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		EngineHost.SetMouse(screen, true);
		EngineHost.Step();
		EngineHost.SetMouse(screen, false);
		EngineHost.Step();
	}

	static void PressWeapon(WeaponID weapon)
	{
		foreach (WeaponPanelItem item in UnityEngine.Object.FindObjectsOfType(typeof(WeaponPanelItem)))
		{
			if (item.weapon == weapon)
			{
				EngineHost.Press(item.selectButton.gameObject);
			}
		}
	}

	/// <summary>
	/// A new game played through its intro: a tap on the start sign runs the film, the boss comes,
	/// the player opens the menu and buys the Pencil the tutorial points at.
	/// </summary>
	static BossScript PlayIntro()
	{
		TestScene.BuildPlayScene();
		EngineHost.RunSeconds(2f);
		Tap(GameObject.Find("NarratorTapToStartPrefab(Clone)").transform.position);
		EngineHost.RunSeconds(6f);
		EngineHost.Press(TestScene.Model<HUD>().menuButton.gameObject);
		EngineHost.RunSeconds(2f);
		PressWeapon(WeaponID.Pencil);
		EngineHost.RunSeconds(4f);
		return TestScene.Model<BossController>().GetLocalBoss();
	}

	/// <summary>
	/// A tap beside the boss's head, where the selected weapon is thrown at him; the throw lands.
	/// </summary>
	static void TapBeside(BossScript boss)
	{
		Tap(boss.head.transform.position + new Vector3(-2.5f, 0f, 0f));
		EngineHost.RunSeconds(1f);
	}

	[Fact]
	public void TheIntroRunsToTheBossAndThePencilTutorial()
	{
		BossScript boss = PlayIntro();
		Assert.Equal(BossID.JoeOffice, boss.currentBossInfo.bossID);
		Assert.True(TestScene.Model<NarratorModel>().isIntroSequenceCompleted());
		Assert.Equal(WeaponLevel.Unlocked, TestScene.Model<WeaponModel>().GetWeaponLevel(WeaponID.Pencil));
		Assert.Equal(WeaponID.Pencil, TestScene.Model<WeaponController>().currentWeaponManager.weaponID);
		Assert.Equal(1000, (int)TestScene.Model<PlayerModel>().gold);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	[Fact]
	public void TapsBesideTheBossHitHimForGoldWithThePencilAndABoughtShotgun()
	{
		BossScript boss = PlayIntro();
		PlayerModel player = TestScene.Model<PlayerModel>();
		float hp = boss.currentHP;
		TapBeside(boss);
		Assert.Equal(1002, (int)player.gold);
		Assert.Equal(hp - 1f, boss.currentHP);

		BuyFromTheMenu(WeaponCategory.Gun, WeaponID.Shotgun);
		Assert.Equal(WeaponID.Shotgun, TestScene.Model<WeaponController>().currentWeaponManager.weaponID);
		int gold = player.gold;
		TapBeside(boss);
		Assert.True(player.gold > gold);
	}

	/// <summary>
	/// The menu, its weapons tab and the category's tab, then the weapon's cell: bought and equipped.
	/// </summary>
	static void BuyFromTheMenu(WeaponCategory category, WeaponID weapon)
	{
		HUD hud = TestScene.Model<HUD>();
		EngineHost.Press(hud.menuButton.gameObject);
		EngineHost.Press(hud.weaponsTab.gameObject);
		EngineHost.Press(hud.weaponsPanel.GetComponent<WeaponPanel>().weaponCategoriesGroup.transform.Find("Category" + (int)category).gameObject);
		PressWeapon(weapon);
		EngineHost.RunSeconds(1f);
	}

	/// <summary>
	/// The Machete is made where the player taps and stays there; a swipe from it drags it into the
	/// boss, which hits him for gold.
	/// </summary>
	[Fact]
	public void TheMacheteIsMadeWhereTappedAndASwipeDragsItIntoTheBossForGold()
	{
		BossScript boss = PlayIntro();
		PlayerModel player = TestScene.Model<PlayerModel>();
		BuyFromTheMenu(WeaponCategory.Melee, WeaponID.Machete);
		Vector3 at = boss.head.transform.position + new Vector3(-4f, 0f, 0f);
		Tap(at);
		EngineHost.RunSeconds(1f);
		MacheteWeaponScript machete = (MacheteWeaponScript)UnityEngine.Object.FindObjectOfType(typeof(MacheteWeaponScript));
		Assert.Equal(at.x, machete.transform.position.x, 2);
		Assert.Equal(at.y, machete.transform.position.y, 2);
		int gold = player.gold;

		Vector3 from = Camera.main.WorldToScreenPoint(at);
		Vector3 to = Camera.main.WorldToScreenPoint(boss.head.transform.position + new Vector3(2f, 0f, 0f));
		for (int frame = 0; frame <= 5; frame++)
		{
			EngineHost.SetMouse(Vector3.Lerp(from, to, frame / 5f), true);
			EngineHost.Step();
		}
		EngineHost.SetMouse(to, false);
		EngineHost.RunSeconds(1f);
		Assert.True(player.gold > gold);
	}

	[Fact]
	public void TheBossDiesDropsCoinsATapCollectsAndRevivesByHimself()
	{
		BossScript boss = PlayIntro();
		PlayerModel player = TestScene.Model<PlayerModel>();
		boss.SetHP(1f);
		TapBeside(boss);
		Assert.True(boss.bossDead);
		Assert.Equal(BossActionStateID.Dead, boss.bossActionMachine.CurrentStateID);
		Assert.NotEmpty(DroppedItem.allDroppedItems);

		int gold = player.gold;
		Tap(DroppedItem.allDroppedItems[0].transform.position);
		EngineHost.RunSeconds(1f);
		Assert.True(player.gold > gold);

		EngineHost.RunSeconds(boss.GetCurrentWakeUpTime() + 1f);
		Assert.False(boss.bossDead);
		Assert.Equal(boss.GetMaxHealth(), boss.currentHP);
	}

	[Fact]
	public void TheHeartRevivesADeadBossAndALiveOneIsNotDead()
	{
		PlayIntro();
		// The intro's boss keeps quiet (Narrator); the one the reset button brings back talks.
		EngineHost.Press(TestScene.Model<HUD>().resetButton.gameObject);
		EngineHost.RunSeconds(1f);
		BossScript boss = TestScene.Model<BossController>().GetLocalBoss();
		PlayerModel player = TestScene.Model<PlayerModel>();
		GameObject heartButton = TestScene.Model<HUD>().heartButton.gameObject;
		int hearts = player.hearts;
		EngineHost.Press(heartButton);
		EngineHost.Step();
		Assert.Equal(hearts, (int)player.hearts);
		BubbleScript bubble = (BubbleScript)UnityEngine.Object.FindObjectOfType(typeof(BubbleScript));
		Assert.Equal(TestScene.Model<BossModel>().GetRandomBossText(BossTextID.NotDead), bubble.bubbleText.text);

		boss.SetHP(1f);
		TapBeside(boss);
		Assert.True(boss.bossDead);
		EngineHost.Press(heartButton);
		EngineHost.RunSeconds(1f);
		Assert.Equal(hearts - 1, (int)player.hearts);
		Assert.False(boss.bossDead);
		Assert.NotNull(GameObject.Find("SpawnPS(Clone)"));
	}

	[Fact]
	public void TheResetButtonReloadsTheStageWithTheBossAtHisHP()
	{
		BossScript boss = PlayIntro();
		TapBeside(boss);
		float hp = boss.currentHP;
		Assert.True(hp < boss.GetMaxHealth());
		StageScript stage = TestScene.Model<StageController>().currentStage;

		EngineHost.Press(TestScene.Model<HUD>().resetButton.gameObject);
		EngineHost.RunSeconds(1f);
		Assert.True(stage == null);
		Assert.Equal(StageID.Stage1, TestScene.Model<StageController>().currentStage.stageID);
		BossScript newBoss = TestScene.Model<BossController>().GetLocalBoss();
		Assert.True(boss == null);
		Assert.Equal(hp, newBoss.currentHP);
	}

	[Fact]
	public void AfterAKillTheAdChanceIsTakenAndNoAdComes()
	{
		BossScript boss = PlayIntro();
		AdsModel ads = TestScene.Model<AdsModel>();
		FieldInfo chance = typeof(AdsModel).GetField("bossDeathAdChance", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo shown = typeof(AdsModel).GetField("lastAdsShownTime", BindingFlags.Instance | BindingFlags.NonPublic);
		// The server's chance: always for a cheap player (no purchase, level 1).
		chance.SetValue(ads, 1f);
		boss.SetHP(1f);
		TapBeside(boss);
		EngineHost.RunSeconds(3f);
		Assert.NotEqual(DateTime.MinValue, (DateTime)shown.GetValue(ads));
		Assert.Equal(ServerVarsModel.bossDeathAdsChance, (float)chance.GetValue(ads));
		Assert.Equal(GameState.InGame, GameController.instance.currentGameState);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	[Fact]
	public void AGarbageSaveFileOpensFromTheNewestBackup()
	{
		PlayIntro();
		// A fresh process: no backup ages known from an earlier test's files.
		typeof(SaveModel).GetField("backupCreationDateCache", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new DateTime[7]);
		SaveModel save = TestScene.Model<SaveModel>();
		save.Save(true);
		save.Save(true);
		string path = SaveModel.GetDocumentPath() + CryptoController.HashSHA256("player123");
		Assert.True(File.Exists(path + ".backup0"));
		File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32 });

		TestScene.Relaunch();
		EngineHost.RunSeconds(1f);
		Assert.Empty(EngineHost.LoggedExceptions);
		Assert.True(TestScene.Model<NarratorModel>().isIntroSequenceCompleted());
		Assert.Equal(WeaponLevel.Unlocked, TestScene.Model<WeaponModel>().GetWeaponLevel(WeaponID.Pencil));
		Assert.NotNull(TestScene.Model<BossController>().GetLocalBoss());
	}

	/// <summary>
	/// The kill cam zooms the main camera in at half speed, then out, and gives time back.
	/// </summary>
	[Fact]
	public void TheKillCamEnds()
	{
		BossScript boss = PlayIntro();
		CameraController cameraController = TestScene.Model<CameraController>();
		cameraController.chanceOfKillCam = 1f;
		float size = Camera.main.orthographicSize;
		cameraController.ActivateKillCam(boss.head);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(EngineHost.RunUntil(() => Time.timeScale == 1f, 3000));
		EngineHost.RunSeconds(3f);
		Assert.Equal(size, Camera.main.orthographicSize, 3);
	}
}
