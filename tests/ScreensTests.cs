using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, store and option screens through the play scene the start builds, its
/// store list, panels and placeholders as they are: the menu's tabs, the bosses tab, weapon paint,
/// blood colours, packs, social buttons, the bird game, the crown boss calendar, the fairy,
/// feedback, the friends panel's rows and the start order of a relaunch.
/// </summary>
public class ScreensTests
{
	static HUD Hud
	{
		get { return TestScene.Model<HUD>(); }
	}

	static PlayerModel Player
	{
		get { return TestScene.Model<PlayerModel>(); }
	}

	static StorePanel Store
	{
		get { return Hud.storePanel.GetComponent<StorePanel>(); }
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	static bool PanelIn(GameObject panel)
	{
		return panel.transform.localPosition == Vector3.zero;
	}

	/// <summary>
	/// A new game's scene after its first frames, its boss there as after the intro, the menu open.
	/// What the boss logs on its way in is not the screens' and is left out.
	/// </summary>
	static void OpenMenu()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		TestScene.Model<BossController>().SpawnLastBoss();
		EngineHost.Press(Hud.menuButton.gameObject);
		EngineHost.Run(30);
		EngineHost.LoggedExceptions.Clear();
	}

	/// <summary>
	/// The billing store of an earlier test's scene is forgotten, as a new launch starts without one.
	/// </summary>
	static void ForgetStoreOfEarlierRuns()
	{
		foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			typeof(IAPModel).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		}
	}

	static GameObject StoreButton(Transform under, string name)
	{
		foreach (Transform child in under.GetComponentsInChildren<Transform>(true))
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	[Fact]
	public void Menu_OpensOnTheWeaponsPanel_TabsShowOnePanelAtATime()
	{
		OpenMenu();
		Assert.True(PanelIn(Hud.weaponsPanel));
		Assert.False(PanelIn(Hud.storePanel));

		EngineHost.Press(Hud.storeTab.gameObject);
		Assert.True(PanelIn(Hud.storePanel));
		Assert.False(PanelIn(Hud.weaponsPanel));
		Assert.False(Hud.weaponsTab.IsOn);

		EngineHost.Press(Hud.bossTab.gameObject);
		EngineHost.Run(2);
		Assert.True(PanelIn(Hud.bossPanel));
		Assert.False(PanelIn(Hud.storePanel));
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	/// <summary>
	/// The bosses tab opens on the custom bosses' list; a custom boss picked, tab i shows category
	/// i's list and a part clicked is drawn into the preview.
	/// </summary>
	[Fact]
	public void BossesTab_OpensOnTheCustomBosses_APickedBossTakesAPartInItsCategoryTab()
	{
		TestScene.BuildPlayScene();
		TestScene.Model<BossModel>().AddCustomBoss(new BossInfo(BossID.Custom, SkinID.White, ClothingID.JoeOffice, ShoeID.JoeOffice, BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeOffice, NoseID.None, FaceBlemishID.None, HatID.None, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default));
		EngineHost.Run(2);
		TestScene.Model<BossController>().SpawnLastBoss();
		EngineHost.Run(2);
		EngineHost.LoggedExceptions.Clear();
		EngineHost.Press(Hud.menuButton.gameObject);
		EngineHost.Press(Hud.bossTab.gameObject);
		EngineHost.Run(30);
		BossesPanel panel = TestScene.Model<BossesPanel>();
		Assert.True(panel.isInit);
		Assert.Equal(3, panel.allCustomItems.Count);
		Assert.True(panel.bossesScrollLists[(int)BossCustomizationCategory.NewBoss].gameObject.activeSelf);

		panel.ClickOnCustom(0);
		EngineHost.Press(panel.tabButtons[(int)BossCustomizationCategory.Hat].gameObject);
		EngineHost.Run(2);
		UIScrollList hats = panel.bossesScrollLists[(int)BossCustomizationCategory.Hat];
		Assert.True(hats.gameObject.activeSelf);
		Assert.Equal(0f, hats.transform.localPosition.x);
		Assert.Equal(panel.allItems[BossCustomizationCategory.Hat].Count, 3 * hats.Count - (3 - panel.allItems[BossCustomizationCategory.Hat].Count % 3) % 3);

		panel.ClickOn(BossCustomizationCategory.Hat, (int)HatID.None);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	/// <summary>
	/// A level-2 player with that many diamonds and the unpainted shotgun equipped opens its paint
	/// panel from the menu.
	/// </summary>
	static WeaponCustomizationPanel OpenShotgunPaint(int diamonds)
	{
		OpenMenu();
		Player.AddXP(100);
		Player.AddDiamond(diamonds - Player.diamonds);
		TestScene.Model<WeaponModel>().SetCustomization(WeaponID.Shotgun, WeaponCustomizationID.None);
		TestScene.Model<WeaponController>().SelectWeapon(WeaponID.Shotgun);
		EngineHost.Press(Hud.menuButton.gameObject);
		EngineHost.Press(Hud.weaponCustomizationButton.gameObject);
		EngineHost.Run(2);
		return Hud.weaponCustomizationPanel;
	}

	/// <summary>
	/// The shotgun's preview is loaded and the red paint, a diamond skin from level 2, is paid and
	/// applied.
	/// </summary>
	[Fact]
	public void WeaponPaint_ADiamondSkinIsPaidAndPainted()
	{
		WeaponCustomizationPanel paint = OpenShotgunPaint(10);
		WeaponCustomizationWeaponPrefab preview = paint.customizationPrefabTransform.GetComponentInChildren<WeaponCustomizationWeaponPrefab>();
		Assert.IsNotType<WeaponCustomizationPrefabNone>(preview);

		WeaponCustomizationPanelListItem red = paint.scrollListCategory1.GetComponentsInChildren<WeaponCustomizationPanelListItem>(true)[0];
		EngineHost.Press(red.clickAreaButton.gameObject);
		EngineHost.Press(paint.paintButton.gameObject);
		EngineHost.Run(2);

		Assert.Equal(0, (int)Player.diamonds);
		Assert.Equal(WeaponCustomizationID.ColourRed, TestScene.Model<WeaponModel>().GetCustomization(WeaponID.Shotgun));
		Assert.True(preview.customizationSprites[0].GetComponent<Renderer>().enabled);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	/// <summary>
	/// Closing the menu with an unbought paint previewed asks first: No stays on the paint panel,
	/// Yes leaves it, and the weapon keeps the paint it had.
	/// </summary>
	[Fact]
	public void WeaponPaint_ClosedWithAnUnboughtPaint_AsksFirst_YesLeavesWithoutIt()
	{
		WeaponCustomizationPanel paint = OpenShotgunPaint(0);
		EngineHost.Press(paint.scrollListCategory1.GetComponentsInChildren<WeaponCustomizationPanelListItem>(true)[0].clickAreaButton.gameObject);
		GameObject closeButton = Hud.menuButton.transform.parent.Find("menuCloseButton").gameObject;

		EngineHost.Press(closeButton);
		EngineHost.Run(2);
		EngineHost.Press(Find<CustomizationConfirmScript>().noButton.gameObject);
		EngineHost.Run(30);
		Assert.True(Hud.weaponCustomizationPanelShowing);
		Assert.Null(Find<CustomizationConfirmScript>());

		EngineHost.Press(closeButton);
		EngineHost.Run(2);
		EngineHost.Press(Find<CustomizationConfirmScript>().yesButton.gameObject);
		EngineHost.Run(30);
		Assert.False(Hud.weaponCustomizationPanelShowing);
		Assert.Equal(WeaponCustomizationID.None, TestScene.Model<WeaponModel>().GetCustomization(WeaponID.Shotgun));
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	[Fact]
	public void BloodPanel_OpensWithItsSwatches()
	{
		OpenMenu();
		EngineHost.Press(Hud.bloodButton.gameObject);
		EngineHost.Run(2);

		Assert.Equal(6, Find<BloodCustomizationPanel>().GetComponentsInChildren<BloodCustomizationPanelListItem>().Length);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	/// <summary>
	/// A diamond pack's and the starter pack's buttons in the store list reach billing, which
	/// answers unpaid: nothing is given.
	/// </summary>
	[Fact]
	public void Packs_DiamondPackAndStarterPackAreRefusedByBilling_NothingIsGiven()
	{
		ForgetStoreOfEarlierRuns();
		OpenMenu();
		EngineHost.Press(Hud.storeTab.gameObject);
		EngineHost.Run(70);
		List<IAPItem> failed = new List<IAPItem>();
		TestScene.Model<IAPModel>().IAPPurchaseFailedDelegate += product => failed.Add(product.iapItem);
		int diamonds = Player.diamonds;

		EngineHost.Press(StoreButton(Store.IAPpackagesGO.transform, "diamonds3"));
		EngineHost.Press(Store.starterPackGO.GetComponent<StarterPackButton>().purchaseButton.gameObject);
		EngineHost.Run(2);

		Assert.Equal(new[] { IAPItem.diamonds3, IAPItem.special1 }, failed);
		Assert.Equal(diamonds, (int)Player.diamonds);
		Assert.Equal(0, TestScene.Model<IAPModel>().iapPurchaseCount);
		Assert.False(TestScene.Model<IAPModel>().BoughtStarterPack());
	}

	[Fact]
	public void SocialButton_GivesItsBonusOnceAndOpensItsPage()
	{
		OpenMenu();
		EngineHost.Press(Hud.storeTab.gameObject);
		GameObject facebook = StoreButton(Store.socialMediaGO.transform, "FACEBOOK");

		EngineHost.Press(facebook);
		EngineHost.Press(facebook);

		Assert.Equal(25, (int)Player.diamonds);
		Assert.Equal(new[] { "https://social.example/facebook" }, EngineHost.OpenedUrls);
		Assert.Equal(new[] { 1, 0, 0 }, TestScene.Model<SocialMediaModel>().socialMediaBonuses);
	}

	[Fact]
	public void BirdGame_ATicketIsSpentOnASpinThatPaysItsPrize()
	{
		OpenMenu();
		EngineHost.Press(Hud.storeTab.gameObject);
		BirdGameButton entry = Store.birdGameButtonGO.GetComponent<BirdGameButton>();
		EngineHost.Press(entry.claimTicketButton.gameObject);
		EngineHost.Press(entry.birdGameButton.gameObject);
		EngineHost.Run(2);
		BirdGame game = Find<BirdGame>();
		EngineHost.Press(game.centerButton.gameObject);
		EngineHost.Run(30);
		Assert.Equal(0, (int)Player.gameTicket);
		BirdGameSlot slot = Find<BirdGameSlot>();
		int held = Player.gold + Player.diamonds + Player.hearts;

		EngineHost.Press(slot.gameObject);
		EngineHost.Run(30);

		Assert.Equal(BirdGameSlotState.Claimed, slot.slotState);
		Assert.True(game.gotPrizeText.transform.parent.gameObject.activeSelf);
		if (slot.birdGamePrize.weaponPartID == WeaponPartID.None)
		{
			Assert.Equal(held + slot.birdGamePrize.prizeCount, Player.gold + Player.diamonds + Player.hearts);
		}
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	[Fact]
	public void CrownBossPanel_ShowsItsCalendarOnToday()
	{
		OpenMenu();
		EngineHost.Press(Hud.storeTab.gameObject);
		EngineHost.Press(Store.crownBossButtonGO.GetComponent<CrownBossButton>().crownBossButton.gameObject);
		EngineHost.Run(2);

		CrownBossPanel panel = Find<CrownBossPanel>();
		CrownBossPanelCalendarItem[] days = panel.GetComponentsInChildren<CrownBossPanelCalendarItem>();
		Assert.Equal(30, days.Length);
		int today = TestScene.Model<CrownBossModel>().currentCrownBossDay;
		Assert.Same(panel.calendarItemPositions[today - 1].transform, days[today - 1].transform.parent);
		Assert.Equal(panel.currentDayColour, panel.calendarItemPositions[today - 1].color);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	/// <summary>
	/// At level 3 in play a fairy flies in within maxFairySeconds; touched, it drops its chest,
	/// which pays one of FairyInfo's rewards (dropped items are collected within 10 s).
	/// </summary>
	[Fact]
	public void Fairy_FliesInAtLevel3_ItsChestPaysOut()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		Player.AddXP(300);
		int held = Player.gold + Player.diamonds + Player.hearts;
		Assert.True(EngineHost.RunUntil(() => Find<FairyScript>() != null, 60 * (int)ServerVarsModel.maxFairySeconds + 60));
		EngineHost.RunSeconds(2f);
		FairyScript fairy = Find<FairyScript>();
		Vector3 at = Camera.main.WorldToScreenPoint(fairy.fairyButton.transform.position);

		EngineHost.SetMouse(at, true);
		EngineHost.Step();
		EngineHost.SetMouse(at, false);
		EngineHost.RunSeconds(15f);

		Assert.True(Player.gold + Player.diamonds + Player.hearts > held || TestScene.Model<FairyController>().increseDamageBonus > 1f);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	/// <summary>
	/// The rate panel's feedback: a text over minCharForFeedback (50) characters is kept whole and
	/// sent with the rating; one of 50 is sent empty.
	/// </summary>
	[Theory]
	[InlineData(51, 51)]
	[InlineData(50, 0)]
	public void Feedback_OverTheMinimumIsKeptAndSent_ShorterIsSentEmpty(int typed, int sent)
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		EngineHost.Press(Hud.optionsButton.gameObject);
		EngineHost.Run(1);
		EngineHost.Press(Find<OptionPanel>().rateButton.gameObject);
		EngineHost.Run(1);
		RateGamePanel panel = Find<RateGamePanel>();
		EngineHost.Press(panel.rateButtons[3].gameObject);
		EngineHost.Press(panel.feedbackInput.gameObject);
		EngineHost.TypeText(new string('a', typed) + "\n");
		EngineHost.Step();
		Assert.Equal(typed, panel.feedbackInput.inputLabel.text.Length);
		List<string> requests = new List<string>();
		Action<LogType, string> log = (type, message) => requests.Add(message);
		EngineHost.OnLog += log;
		GameModel.isTestMode = true;
		try
		{
			EngineHost.Press(panel.submitButton.gameObject);
		}
		finally
		{
			GameModel.isTestMode = false;
			EngineHost.OnLog -= log;
		}

		string request = requests.Find(message => message.Contains("/support/report_feedback"));
		Assert.Contains("\"rating\":4", request);
		Assert.Contains("\"feedback\":\"" + new string('a', sent) + "\"", request);
	}

	[Fact]
	public void Friends_PanelListsAFriendOpensItsChatAndShowsABanner()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		FriendsController friends = TestScene.Model<FriendsController>();
		friends.ShowFriendsPanel();
		EngineHost.Run(2);

		friends.friendsPanel.AddFriendContainer(new FriendsInfo("pal", string.Empty, string.Empty, 3, FriendStatus.Online), 0);
		friends.ShowFriendsChatPanel(false, new FriendsInfo("pal", string.Empty, string.Empty, 3, FriendStatus.Online));
		TestScene.Model<NotificationModel>().CreateFriendNotification(new FriendsNotification(DateTime.Now, FriendNotificationType.FriendRequest, "pal", string.Empty, string.Empty));
		EngineHost.Run(30);

		Assert.Equal(1, friends.friendsPanel.friendsScrollList.Count);
		Assert.Empty(EngineHost.LoggedExceptions);
	}

	/// <summary>
	/// A relaunch whose last boss is a custom one: GameController's Start spawns it with its look,
	/// which BossCustomizationModel's Start (earlier in the execution order) has laid out.
	/// </summary>
	[Fact]
	public void Relaunch_TheLastCustomBossIsSpawnedWithItsLook()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		TestScene.Model<NarratorModel>().MarkIntroSequenceCompleted();
		TestScene.Model<BossModel>().lastBossInfo = new BossInfo(BossID.Custom, SkinID.White, ClothingID.JoeOffice, ShoeID.JoeOffice, BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeOffice, NoseID.None, FaceBlemishID.None, HatID.None, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default);
		TestScene.Model<SaveModel>().Save(true);

		TestScene.Relaunch();
		EngineHost.Run(2);

		Assert.Equal(BossID.Custom, TestScene.Model<BossController>().GetLocalBoss().currentBossInfo.bossID);
		Assert.DoesNotContain(EngineHost.LoggedExceptions, e => e.StackTrace.Contains("BossCustomizationModel"));
	}
}
