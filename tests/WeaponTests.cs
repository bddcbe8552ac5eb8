using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu and the weapon jobs: open and close the main menu and switch its tabs, equip, buy and
/// upgrade a weapon, assemble one from parts, buy and sell parts, and paint a skin.
/// </summary>
public class WeaponTests : IDisposable
{
	const string ShotgunPreviewPath = "WeaponCustomizationIcons/ShotgunCustomizationPrefab";

	public void Dispose()
	{
		// The shotgun's paint preview stands in for art this project does not ship; other tests
		// start without it.
		EngineHost.RegisterPrefab(ShotgunPreviewPath, null);
	}

	/// <summary>
	/// The play scene of a new game after its first frames, plus the shotgun's paint preview.
	/// </summary>
	static GameController BuildScene()
	{
		GameController gameController = TestScene.BuildPlayScene();
		Scenes.Prefab(ShotgunPreviewPath, typeof(WeaponCustomizationWeaponPrefab));
		EngineHost.Run(3);
		return gameController;
	}

	/// <summary>
	/// The player's way to a weapon's cell: the menu button, then the weapon's category tab.
	/// </summary>
	static WeaponPanelItem OpenWeaponCell(WeaponID weapon)
	{
		HUD hud = HUD.instance;
		EngineHost.Press(hud.menuButton.gameObject);
		WeaponPanel panel = hud.weaponsPanel.GetComponent<WeaponPanel>();
		WeaponCategory category = WeaponModel.instance.GetWeaponInfo(weapon).weaponCategory;
		EngineHost.Press(panel.weaponCategoriesGroup.ToggleBtns[(int)category].gameObject);
		EngineHost.Run(20);
		return panel.weaponScrollLists[(int)category].GetComponentsInChildren<WeaponPanelItem>().Single(item => item.weapon == weapon);
	}

	static void Tap(WeaponPanelItem item)
	{
		EngineHost.Press(item.selectButton.gameObject);
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	static bool Near(Vector3 expected, Vector3 actual)
	{
		return (expected - actual).magnitude < 0.001f;
	}

	[Fact]
	public void MenuOpensSwitchesTabsAndCloses()
	{
		BuildScene();
		HUD hud = HUD.instance;

		EngineHost.Press(hud.menuButton.gameObject);
		EngineHost.Run(30);
		Assert.True(hud.IsMainMenuOpen());
		Assert.True(Near(new Vector3(-3.97f, -5f, 0f), hud.menuPosGO.transform.localPosition));
		Assert.False(hud.menuButton.gameObject.activeSelf);

		EngineHost.Press(hud.storeTab.gameObject);
		Assert.True(Near(Vector3.zero, hud.storePanel.transform.localPosition));
		EngineHost.Press(hud.storeTab.gameObject);
		EngineHost.Press(hud.weaponsTab.gameObject);
		Assert.True(Near(new Vector3(500f, 0f, 0f), hud.storePanel.transform.localPosition));
		Assert.True(Near(Vector3.zero, hud.weaponsPanel.transform.localPosition));

		GameObject closeButton = hud.menuButton.transform.parent.Find("menuCloseButton").gameObject;
		EngineHost.Press(closeButton);
		EngineHost.Run(30);
		Assert.False(hud.IsMainMenuOpen());
		Assert.True(Near(new Vector3(8f, -5f, 0f), hud.menuPosGO.transform.localPosition));
		Assert.True(hud.menuButton.gameObject.activeSelf);
		Assert.False(closeButton.activeSelf);
	}

	[Fact]
	public void TappingAWeaponEquipsItAndClosesTheMenu()
	{
		GameController gameController = BuildScene();
		List<WeaponID> changed = new List<WeaponID>();
		gameController.WeaponChangedDelegate += changed.Add;

		// The first tap on the locked pencil buys it and equips it.
		WeaponPanelItem pencil = OpenWeaponCell(WeaponID.Pencil);
		Tap(pencil);
		WeaponManager manager = WeaponController.instance.currentWeaponManager;
		Assert.IsType<PencilWeaponManager>(manager);
		Assert.Equal(WeaponID.Pencil, WeaponController.instance.lastSelectedWeapon);
		Assert.True(WeaponController.instance.recentlyUsedWeapons.Contains(WeaponID.Pencil));
		Assert.Equal(new[] { WeaponID.Pencil }, changed);
		Assert.False(HUD.instance.IsMainMenuOpen());

		// Tapping the owned pencil again keeps the same manager and closes the menu again.
		Assert.Same(pencil, OpenWeaponCell(WeaponID.Pencil));
		Tap(pencil);
		Assert.Same(manager, WeaponController.instance.currentWeaponManager);
		Assert.False(HUD.instance.IsMainMenuOpen());
		Assert.Equal(900, (int)PlayerModel.instance.gold);
	}

	[Fact]
	public void BuyingAWeaponPaysGoldOrOffersDiamonds()
	{
		GameController gameController = BuildScene();
		List<string> levels = new List<string>();
		gameController.WeaponLevelChangedDelegate += (weapon, level) => levels.Add(weapon + " " + level);

		Assert.True(WeaponModel.instance.BuyWeapon(OpenWeaponCell(WeaponID.Pencil)));
		Assert.Equal(900, (int)PlayerModel.instance.gold);
		Assert.Equal(WeaponLevel.Unlocked, WeaponModel.instance.GetWeaponLevel(WeaponID.Pencil));
		Assert.Equal(new[] { "Pencil Unlocked" }, levels);
		Assert.Equal(1, WeaponModel.instance.numUnlockedWeapon);

		// The landmine costs 1500: refused, nothing changes, and the funding panel asks 15 diamonds.
		WeaponPanelItem landmine = OpenWeaponCell(WeaponID.Landmine);
		Tap(landmine);
		Assert.Equal(900, (int)PlayerModel.instance.gold);
		Assert.Equal(WeaponLevel.Locked, WeaponModel.instance.GetWeaponLevel(WeaponID.Landmine));
		Assert.Single(levels);
		CoinFundingPanel funding = Find<CoinFundingPanel>();
		Assert.Equal("15", funding.diamondsText.text);
		EngineHost.Run(2);

		// Without diamonds the panel's buy opens the diamond store instead.
		EngineHost.Press(funding.buyButton.gameObject);
		Assert.NotNull(Find<DiamondFundingPanel>());
		Assert.Equal(WeaponLevel.Locked, WeaponModel.instance.GetWeaponLevel(WeaponID.Landmine));

		EngineHost.Run(20);
		Assert.Null(Find<CoinFundingPanel>());

		PlayerModel.instance.AddDiamond(20);
		Tap(landmine);
		EngineHost.Run(2);
		funding = Find<CoinFundingPanel>();
		EngineHost.Press(funding.buyButton.gameObject);
		Assert.Equal(5, (int)PlayerModel.instance.diamonds);
		Assert.Equal(900, (int)PlayerModel.instance.gold);
		Assert.Equal(WeaponLevel.Unlocked, WeaponModel.instance.GetWeaponLevel(WeaponID.Landmine));
		Assert.Equal(new[] { "Pencil Unlocked", "Landmine Unlocked" }, levels);
	}

	[Fact]
	public void UpgradingAWeaponNeedsGoldAndAnUnlockedWeapon()
	{
		GameController gameController = BuildScene();
		HUD hud = HUD.instance;
		WeaponPanelItem pencil = OpenWeaponCell(WeaponID.Pencil);
		Tap(pencil);
		WeaponManager pencilManager = WeaponController.instance.currentWeaponManager;
		Tap(OpenWeaponCell(WeaponID.Machete));
		Assert.Equal(100, (int)PlayerModel.instance.gold);
		List<string> levels = new List<string>();
		gameController.WeaponLevelChangedDelegate += (weapon, level) => levels.Add(weapon + " " + level);

		// 100 gold does not pay the 500 upgrade: the funding panel opens instead.
		OpenWeaponCell(WeaponID.Pencil);
		EngineHost.Press(hud.upgradeButton.gameObject);
		Tap(pencil);
		Assert.Equal(WeaponLevel.Unlocked, WeaponModel.instance.GetWeaponLevel(WeaponID.Pencil));
		Assert.Equal(100, (int)PlayerModel.instance.gold);
		Assert.Empty(levels);
		Assert.NotNull(Find<CoinFundingPanel>());

		PlayerModel.instance.AddGold(400);
		EngineHost.Press(hud.upgradeButton.gameObject);
		Tap(pencil);
		Assert.Equal(WeaponLevel.Upgraded, WeaponModel.instance.GetWeaponLevel(WeaponID.Pencil));
		Assert.Equal(0, (int)PlayerModel.instance.gold);
		Assert.Equal(new[] { "Pencil Upgraded" }, levels);
		Assert.Equal(1, pencilManager.weaponLevel);

		// Only an Unlocked weapon upgrades: not an upgraded one, not a locked one.
		PlayerModel.instance.AddGold(10000);
		Assert.False(WeaponModel.instance.UpgradeWeapon(pencil));
		WeaponPanelItem shotgun = OpenWeaponCell(WeaponID.Shotgun);
		Assert.False(WeaponModel.instance.UpgradeWeapon(shotgun));
		Assert.Equal(WeaponLevel.Locked, WeaponModel.instance.GetWeaponLevel(WeaponID.Shotgun));
		Assert.Equal(10000, (int)PlayerModel.instance.gold);
		Assert.Single(levels);
	}

	[Fact]
	public void AssemblingAWeaponTakesPartsGoldAndTime()
	{
		BuildScene();
		List<WeaponID> gotNew = new List<WeaponID>();
		WeaponModel.instance.gotNewWeaponDelegate += gotNew.Add;
		WeaponModel weapons = WeaponModel.instance;
		// Parts come from drops; the gold from play.
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Gold, 2);
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Wood, 2);
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Hedge, 1);
		PlayerModel.instance.AddGold(1000);

		WeaponPanelItem splatoon = OpenWeaponCell(WeaponID.SplatoonGun);
		Tap(splatoon);
		AssemblyPanel panel = Find<AssemblyPanel>();
		Assert.True(panel.assembleButton.gameObject.activeSelf);
		DateTime before = SecurityModel.instance.GetCurrentTimeUTC();
		EngineHost.Press(panel.assembleButton.gameObject);
		Assert.True(weapons.IsWeaponAssembling(WeaponID.SplatoonGun));
		double minutes = (weapons.GetWeaponAssemblyEndTime(WeaponID.SplatoonGun) - before).TotalMinutes;
		Assert.InRange(minutes, 9.99, 10.01);
		Assert.Equal(0, (int)PlayerModel.instance.gold);
		Assert.Equal(0, weapons.GetWeaponPartCount(WeaponPartID.Gold) + weapons.GetWeaponPartCount(WeaponPartID.Wood) + weapons.GetWeaponPartCount(WeaponPartID.Hedge));
		Assert.Equal(WeaponLevel.Locked, weapons.GetWeaponLevel(WeaponID.SplatoonGun));
		Assert.True(splatoon.assemblyTimerText.gameObject.activeSelf);

		// A second start is refused while the first runs.
		Assert.Equal(default(DateTime), weapons.AssembleWeapon(WeaponID.SplatoonGun));
		Assert.Equal(0, weapons.GetWeaponPartCount(WeaponPartID.Gold));

		// Speeding up costs round(log10(minutes left) x multiplier) diamonds and finishes it now.
		EngineHost.Run(20);
		Tap(splatoon);
		int cost = int.Parse(panel.speedUpCostText.text);
		Assert.Equal(weapons.GetAssemblySpeedUpDiamondCost(WeaponID.SplatoonGun), cost);
		PlayerModel.instance.AddDiamond(cost);
		EngineHost.Press(panel.speedupButton.gameObject);
		Assert.Equal(0, (int)PlayerModel.instance.diamonds);
		Assert.Equal(WeaponLevel.Unlocked, weapons.GetWeaponLevel(WeaponID.SplatoonGun));
		Assert.False(weapons.IsWeaponAssembling(WeaponID.SplatoonGun));
		Assert.True(weapons.WeaponIsNew(WeaponID.SplatoonGun));
		Assert.True(HUD.instance.weaponsPanelNewIcon.activeSelf);
		Assert.Equal(new[] { WeaponID.SplatoonGun }, gotNew);
		Assert.Equal(1, weapons.totalAssembleWeaponCount);
	}

	/// <summary>
	/// An assembly whose time ran out while the game was closed finishes as the save loads: the
	/// weapon is unlocked and its timer gone, and the rest of the save loads.
	/// </summary>
	[Fact]
	public void AnAssemblyThatEndedWhileTheGameWasClosedFinishesOnTheNextLaunch()
	{
		// Closed for longer than the assembly's 10 minutes: the game's clock is 11 minutes on.
		StartTheSplatoonAssemblyAndMoveTheClock(TimeSpan.FromMinutes(11));
		PlayerModel.instance.AddDiamond(7);
		SaveModel.instance.Save(true);

		List<string> errors = TestScene.ErrorsWhile(() =>
		{
			TestScene.Relaunch();
			EngineHost.Run(3);
		});

		Assert.Empty(errors);
		Assert.Equal(WeaponLevel.Unlocked, WeaponModel.instance.GetWeaponLevel(WeaponID.SplatoonGun));
		Assert.False(WeaponModel.instance.IsWeaponAssembling(WeaponID.SplatoonGun));
		Assert.Equal(7, (int)PlayerModel.instance.diamonds);
	}

	/// <summary>
	/// In an assembly's last minute the speed-up finishes the weapon for nothing: the log of the
	/// minutes left is negative there, and must not turn into diamonds given.
	/// </summary>
	[Fact]
	public void SpeedingUpAnAssemblyInItsLastMinuteIsFreeAndGivesNoDiamonds()
	{
		StartTheSplatoonAssemblyAndMoveTheClock(TimeSpan.FromSeconds(570));

		Tap(OpenWeaponCell(WeaponID.SplatoonGun));
		EngineHost.Press(Find<AssemblyPanel>().speedupButton.gameObject);
		Assert.Equal(0, (int)PlayerModel.instance.diamonds);
		Assert.Equal(WeaponLevel.Unlocked, WeaponModel.instance.GetWeaponLevel(WeaponID.SplatoonGun));
	}

	/// <summary>
	/// A new game with the SplatoonGun's parts and gold, its assembly started, and the game's clock
	/// moved on by the given time.
	/// </summary>
	static void StartTheSplatoonAssemblyAndMoveTheClock(TimeSpan later)
	{
		BuildScene();
		WeaponModel weapons = WeaponModel.instance;
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Gold, 2);
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Wood, 2);
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Hedge, 1);
		PlayerModel.instance.AddGold(1000);
		weapons.AssembleWeapon(WeaponID.SplatoonGun);
		SaveDict clock = new SaveDict();
		clock.Add("timeOffset", later);
		SecurityModel.instance.LoadSaveDict(clock);
	}

	/// <summary>
	/// The favourite and the recently used weapons come back on the next launch (the weapon queues
	/// are built before the save is loaded into them), and so does the favourites row, which shows
	/// once a weapon is owned.
	/// </summary>
	[Fact]
	public void FavouriteAndRecentWeaponsComeBackOnTheNextLaunch()
	{
		BuildScene();
		Tap(OpenWeaponCell(WeaponID.Pencil));
		Tap(OpenWeaponCell(WeaponID.Machete));
		SaveModel.instance.Save(true);
		TestScene.Relaunch();
		EngineHost.Run(3);
		Tap(OpenWeaponCell(WeaponID.Pencil));
		Tap(OpenWeaponCell(WeaponID.Machete));
		WeaponController.instance.AddFavouriteWeapon(WeaponID.Pencil);
		SaveModel.instance.Save(true);

		List<string> errors = TestScene.ErrorsWhile(() =>
		{
			TestScene.Relaunch();
			EngineHost.Run(3);
		});

		Assert.Empty(errors);
		Assert.Equal(new[] { WeaponID.Pencil }, WeaponController.instance.GetFavouriteWeapons().ToArray());
		Assert.Equal(new[] { WeaponID.Machete }, WeaponController.instance.GetRecentlyUsedWeapons().ToArray());
		Assert.Equal(2, HUD.instance.favouritesPanel.scrollList.Count);
	}

	[Fact]
	public void InventoryBuysPartsWithDiamondsAndSellsThemForGold()
	{
		BuildScene();
		WeaponModel weapons = WeaponModel.instance;
		PlayerModel.instance.AddDiamond(10);
		InventoryPanel inventory = PanelModel.instance.CreateInventoryPanel();
		EngineHost.Run(2);

		// Gold parts are selected first: 10 diamonds buy one, it sells for 50 gold.
		EngineHost.Press(inventory.buyButton.gameObject);
		Assert.Equal(1, weapons.GetWeaponPartCount(WeaponPartID.Gold));
		Assert.Equal(0, (int)PlayerModel.instance.diamonds);

		// Out of diamonds: the part is not added and the diamond store opens.
		EngineHost.Press(inventory.buyButton.gameObject);
		Assert.Equal(1, weapons.GetWeaponPartCount(WeaponPartID.Gold));
		Assert.NotNull(Find<DiamondFundingPanel>());

		EngineHost.Press(inventory.sellButton.gameObject);
		Assert.Equal(0, weapons.GetWeaponPartCount(WeaponPartID.Gold));
		Assert.Equal(1050, (int)PlayerModel.instance.gold);

		// With none left the sell button is off.
		EngineHost.Press(inventory.sellButton.gameObject);
		Assert.Equal(0, weapons.GetWeaponPartCount(WeaponPartID.Gold));
		Assert.Equal(1050, (int)PlayerModel.instance.gold);
	}

	[Fact]
	public void PaintingASkinPaysForItOnceAndAppliesIt()
	{
		GameController gameController = BuildScene();
		HUD hud = HUD.instance;
		List<WeaponCustomizationID> unlocked = new List<WeaponCustomizationID>();
		gameController.UnlockedWeaponCustomizationDelegate += (category, skin) => unlocked.Add(skin);
		Tap(OpenWeaponCell(WeaponID.Shotgun));
		Assert.Equal(0, (int)PlayerModel.instance.gold);

		EngineHost.Press(hud.menuButton.gameObject);
		EngineHost.Press(hud.weaponCustomizationButton.gameObject);
		WeaponCustomizationPanel paint = hud.weaponCustomizationPanel;
		Assert.True(hud.weaponCustomizationPanelShowing);
		WeaponCustomizationPanelListItem camo = paint.scrollListCategory0.GetComponentsInChildren<WeaponCustomizationPanelListItem>().Last();
		EngineHost.Press(camo.clickAreaButton.gameObject);

		// An unsaved preview keeps the menu open and asks first.
		GameObject closeButton = hud.menuButton.transform.parent.Find("menuCloseButton").gameObject;
		EngineHost.Press(closeButton);
		Assert.True(hud.IsMainMenuOpen());
		Assert.NotNull(Find<CustomizationConfirmScript>());

		// No gold for the 1000 gold skin: the funding panel opens and nothing is applied.
		EngineHost.Press(paint.paintButton.gameObject);
		Assert.Equal(WeaponCustomizationID.None, WeaponModel.instance.GetCustomization(WeaponID.Shotgun));
		Assert.False(WeaponCustomizationModel.instance.GetCustomizationInfo(WeaponCustomizationID.Camo1).isUnlocked);
		Assert.NotNull(Find<CoinFundingPanel>());

		PlayerModel.instance.AddGold(1000);
		EngineHost.Press(paint.paintButton.gameObject);
		Assert.Equal(0, (int)PlayerModel.instance.gold);
		Assert.Equal(WeaponCustomizationID.Camo1, WeaponModel.instance.GetCustomization(WeaponID.Shotgun));
		Assert.True(WeaponCustomizationModel.instance.GetCustomizationInfo(WeaponCustomizationID.Camo1).isUnlocked);
		Assert.Equal(new[] { WeaponCustomizationID.Camo1 }, unlocked);
		Assert.False(hud.weaponCustomizationPanelShowing);
	}
}
