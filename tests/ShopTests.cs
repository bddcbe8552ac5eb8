using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The shop jobs: blood colours, boss customizations, hearts, free-diamond videos, in-app
/// purchases, social-media bonuses and the bird slot game, through the play scene and its store
/// panel. An in-app pack's button and a social network's button hold their item and page, so the
/// tests build the one they press (and the bird game with its slots' clips) the way the scene file
/// would: a game script with its inspector references filled.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// A scene object holding one game script with its inspector references filled; it wakes when
	/// the builder ends. setup runs before it wakes.
	/// </summary>
	static T Widget<T>(Action<T> setup = null) where T : Component
	{
		T script = null;
		EngineHost.Build(() =>
		{
			script = new GameObject(typeof(T).Name).AddComponent<T>();
			if (setup != null)
			{
				setup(script);
			}
			Scenes.Wire(script, 2);
		});
		return script;
	}

	static StorePanel Store
	{
		get { return TestScene.Model<HUD>().storePanel.GetComponent<StorePanel>(); }
	}

	static PlayerModel Player
	{
		get { return TestScene.Model<PlayerModel>(); }
	}

	// ---- J24 blood customization -----------------------------------------------------------------

	static BloodCustomizationPanel OpenBloodPanel()
	{
		EngineHost.Press(TestScene.Model<HUD>().bloodButton.gameObject);
		EngineHost.Run(2);
		return (BloodCustomizationPanel)UnityEngine.Object.FindObjectOfType(typeof(BloodCustomizationPanel));
	}

	[Fact]
	public void Blood_BuyingZombieBloodWithDiamondsUnlocksAndAppliesIt()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		Player.AddDiamond(200);
		BloodCustomizationPanel panel = OpenBloodPanel();
		Assert.NotNull(panel);

		EngineHost.Press(panel.zombieBloodButton.gameObject);
		EngineHost.Press(panel.applyButton.gameObject);

		Assert.Equal(0, (int)Player.diamonds);
		Assert.Equal(BloodID.Zombie, TestScene.Model<GameModel>().optionBloodID);
		Assert.True(TestScene.Model<BloodCustomizationModel>().bloodCustomizationInfo[BloodID.Zombie].isUnlocked);
	}

	[Fact]
	public void Blood_ShortOfDiamondsLeavesItLockedAndOffersDiamonds_OwnedOnesApplyFree()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		Player.AddDiamond(199);
		BloodID before = TestScene.Model<GameModel>().optionBloodID;
		BloodCustomizationPanel panel = OpenBloodPanel();

		EngineHost.Press(panel.gearBloodButoon.gameObject);
		EngineHost.Press(panel.applyButton.gameObject);

		Assert.Equal(199, (int)Player.diamonds);
		Assert.Equal(before, TestScene.Model<GameModel>().optionBloodID);
		Assert.False(TestScene.Model<BloodCustomizationModel>().bloodCustomizationInfo[BloodID.Gear].isUnlocked);
		Assert.NotNull((DiamondFundingPanel)UnityEngine.Object.FindObjectOfType(typeof(DiamondFundingPanel)));

		// Every apply closes the panel; an owned colour is applied from a fresh one.
		EngineHost.RunSeconds(1f);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(BloodCustomizationPanel)));
		panel = OpenBloodPanel();
		int gold = Player.gold;
		EngineHost.Press(panel.blackBloodButton.gameObject);
		EngineHost.Press(panel.applyButton.gameObject);

		Assert.Equal(BloodID.Black, TestScene.Model<GameModel>().optionBloodID);
		Assert.Equal(199, (int)Player.diamonds);
		Assert.Equal(gold, (int)Player.gold);
	}

	// ---- J25 boss customization -----------------------------------------------------------------

	[Fact]
	public void BossCustomization_UnlockingAPartMakesItOwnedTellsListenersAndSavesIt()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		BossCustomizationModel model = TestScene.Model<BossCustomizationModel>();
		BossCustomizationInfo tan = model.GetCustomizationInfo(BossCustomizationCategory.Skin, (int)SkinID.Tan);
		Assert.False(tan.isUnlocked);
		int owned = model.GetTotalUnlockedCustomization();
		string told = null;
		TestScene.Model<GameController>().UnlockedCustomizationDelegate += (category, id) => told = category + "." + id;

		// What the boss panel's buy (and the coin funding panel's) ends in.
		TestScene.Model<BossCustomizationController>().UnlockCustomization(BossCustomizationCategory.Skin, (int)SkinID.Tan);

		Assert.True(tan.isUnlocked);
		Assert.Equal("Skin." + (int)SkinID.Tan, told);
		Assert.Equal(owned + 1, model.GetTotalUnlockedCustomization());
		Dictionary<BossCustomizationCategory, List<int>> saved = model.GetSaveDict().GetValueOrEmpty<Dictionary<BossCustomizationCategory, List<int>>>("allSavedCustomizations");
		Assert.Contains((int)SkinID.Tan, saved[BossCustomizationCategory.Skin]);
		Assert.DoesNotContain((int)HatID.CrownJoe, saved[BossCustomizationCategory.Hat]);
	}

	[Fact]
	public void BossCustomization_BuyingShortOfGoldOrDiamondsTakesNothingAndOffersFunding()
	{
		TestScene.BuildPlayScene();
		Scenes.Prefab("Collections/BossSkinIconCollection Data/BossSkinIconCollection", typeof(tk2dSpriteCollectionData));
		BossesPanel panel = TestScene.Model<BossesPanel>();
		EngineHost.Run(2);
		BossCustomizationModel model = TestScene.Model<BossCustomizationModel>();
		BossCustomizationInfo tan = model.GetCustomizationInfo(BossCustomizationCategory.Skin, (int)SkinID.Tan);
		BossCustomizationInfo crown = model.GetCustomizationInfo(BossCustomizationCategory.Hat, (int)HatID.CrownJoe);
		Player.AddGold(tan.unlockPrice - 1 - Player.gold);
		Player.AddDiamond(crown.unlockPrice - 1);

		panel.WantToBuy(BossCustomizationCategory.Skin, (int)SkinID.Tan);
		panel.WantToBuy(BossCustomizationCategory.Hat, (int)HatID.CrownJoe);

		Assert.False(tan.isUnlocked);
		Assert.False(crown.isUnlocked);
		Assert.Equal(tan.unlockPrice - 1, (int)Player.gold);
		Assert.Equal(crown.unlockPrice - 1, (int)Player.diamonds);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(CoinFundingPanel)));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(DiamondFundingPanel)));
	}

	// ---- J26 hearts for coins --------------------------------------------------------------------

	[Fact]
	public void Hearts_BuyHeartButtonPaysTheHeartPriceInGold()
	{
		TestScene.BuildPlayScene();
		StorePanel store = Store;
		EngineHost.Run(2);
		int gold = Player.gold;
		int hearts = Player.hearts;
		int cost = Player.GetCoinCostForHearts();
		Assert.True(cost > 0 && cost <= gold);

		EngineHost.Press(store.buyHeartButton.gameObject);

		Assert.Equal(gold - cost, (int)Player.gold);
		Assert.Equal(hearts + 1, (int)Player.hearts);
		Assert.Equal(cost.ToString(), store.heartsPriceText.text);
	}

	[Fact]
	public void Hearts_ShortOfGoldOpensTheFundingPanelAndPaysNothing_ThePanelSellsForDiamonds()
	{
		TestScene.BuildPlayScene();
		StorePanel store = Store;
		EngineHost.Run(2);
		int cost = Player.GetCoinCostForHearts();
		Player.AddGold(cost - 1 - Player.gold);
		Player.AddDiamond(10);
		int hearts = Player.hearts;

		EngineHost.Press(store.buyHeartButton.gameObject);

		Assert.Equal(cost - 1, (int)Player.gold);
		Assert.Equal(hearts, (int)Player.hearts);
		Assert.Equal(10, (int)Player.diamonds);
		CoinFundingPanel funding = (CoinFundingPanel)UnityEngine.Object.FindObjectOfType(typeof(CoinFundingPanel));
		Assert.NotNull(funding);

		// One diamond per hundred coins of the price.
		EngineHost.Run(2);
		EngineHost.Press(funding.buyButton.gameObject);

		Assert.Equal(10 - cost / 100, (int)Player.diamonds);
		Assert.Equal(hearts + 1, (int)Player.hearts);
		Assert.Equal(cost - 1, (int)Player.gold);
	}

	// ---- J27 free diamonds for a video -----------------------------------------------------------

	[Fact]
	public void FreeDiamonds_NoAdToShow_NothingIsGivenAndTheButtonComesBack()
	{
		TestScene.BuildPlayScene();
		StoreScrollList list = Store.freeDiamondsGO.GetComponent<StoreScrollList>();
		EngineHost.Run(3);
		ScreenBlocker blocker = TestScene.Model<HUD>().screenBlocker;

		EngineHost.Press(list.freeDiamondsButton.gameObject);
		EngineHost.Run(2);

		// The ads service was asked: it blocks the screen while loading and hears back that there
		// is no ad to play.
		Assert.True(blocker.gameObject.activeSelf);
		Assert.NotEqual(Color.white, list.freeDiamondsSprite.color);

		EngineHost.RunSeconds(6f);

		Assert.False(blocker.gameObject.activeSelf);
		Assert.Equal(Color.white, list.freeDiamondsSprite.color);
		Assert.Equal(0, (int)Player.diamonds);
		Assert.Equal(0, (int)Player.videoCount);
		Assert.Equal(0L, Player.freeVideoTime);
	}

	// ---- J28 in-app purchase ---------------------------------------------------------------------

	/// <summary>
	/// The store controller IAPModel keeps is static, as a process starts without one; the tests run
	/// in one process, so each purchase test starts from none.
	/// </summary>
	static void ForgetStoreOfEarlierRuns()
	{
		foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			typeof(IAPModel).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}

	[Fact]
	public void Purchase_BillingAnswersUnpaid_NothingIsGiven_ACompletedOneWaitsForTheServer()
	{
		ForgetStoreOfEarlierRuns();
		TestScene.BuildPlayScene();
		IAPPurchaseButton button = Widget<IAPPurchaseButton>(b => b.iapItem = IAPItem.diamonds2);
		EngineHost.Run(3);
		IAPModel iap = TestScene.Model<IAPModel>();
		Assert.True(iap.iAPModelInitialized);
		IAPProduct failed = null;
		iap.IAPPurchaseFailedDelegate += product => failed = product;

		EngineHost.Press(button.button.gameObject);
		EngineHost.Run(2);

		Assert.NotNull(failed);
		Assert.Equal(IAPItem.diamonds2, failed.iapItem);
		Assert.Equal(0, (int)Player.diamonds);
		Assert.Equal(0, iap.iapPurchaseCount);

		// A purchase the store does complete is handed to the server for validation and stays
		// open (pending) until it answers; the backend is not reached here, so nothing is paid.
		string receipt = "{\"TransactionID\":\"T1\",\"Payload\":\"{\\\"json\\\":\\\"{}\\\",\\\"signature\\\":\\\"s\\\"}\"}";
		PurchaseProcessingResult result = StandInStoreController.CompletePurchaseForTest(IAPModel.GetIAPIdentifier(IAPItem.diamonds2), receipt);
		DateTime until = DateTime.UtcNow.AddSeconds(1);
		EngineHost.RunUntil(() => DateTime.UtcNow > until, 100000);

		Assert.Equal(PurchaseProcessingResult.Pending, result);
		Assert.Equal(0, (int)Player.diamonds);
		Assert.Equal(0, iap.iapPurchaseCount);
	}

	[Fact]
	public void Purchase_ServerListedPurchasesArePaidOnceEach()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(3);
		IAPModel iap = TestScene.Model<IAPModel>();
		int pack = IAPModel.GetIAPAmount(IAPItem.diamonds1);

		// What the validation answer (or a player sync) hands over: every purchase of the account.
		iap.SyncServerPurchasesByString("diamonds1,diamonds1,notAnItem");

		// 15 diamonds of each pack are dropped on the stage to be picked up; the rest is given.
		Assert.Equal(2 * (pack - 15), (int)Player.diamonds);
		Assert.Equal(2, iap.iapPurchaseCount);

		iap.SyncServerPurchasesByString("diamonds1,diamonds1");
		iap.SyncServerPurchasesByString(string.Empty);

		Assert.Equal(2 * (pack - 15), (int)Player.diamonds);
		Assert.Equal(2, iap.iapPurchaseCount);
	}

	// ---- J29 social-media bonus ------------------------------------------------------------------

	[Fact]
	public void SocialMedia_FirstTapGivesTheBonusAndOpensThePage_SecondGivesNothing()
	{
		TestScene.BuildPlayScene();
		SocialMediaButton twitter = Widget<SocialMediaButton>(b =>
		{
			b.gameObject.AddComponent<tk2dSprite>();
			b.smt = SocialMediaType.TWITTER;
			b.url = "https://social.example/studio";
		});
		EngineHost.Run(2);

		EngineHost.Press(twitter.button.gameObject);

		Assert.Equal(25, (int)Player.diamonds);
		Assert.Equal(1, TestScene.Model<SocialMediaModel>().socialMediaBonuses[(int)SocialMediaType.TWITTER]);
		Assert.Equal(0, TestScene.Model<SocialMediaModel>().socialMediaBonuses[(int)SocialMediaType.FACEBOOK]);
		Assert.Contains("https://social.example/studio", EngineHost.OpenedUrls);
		Assert.True(twitter.thankyouText.gameObject.activeSelf);

		EngineHost.Press(twitter.button.gameObject);

		Assert.Equal(25, (int)Player.diamonds);
		Assert.Single(EngineHost.OpenedUrls);
	}

	// ---- J30 bird slot game ----------------------------------------------------------------------

	[Fact]
	public void BirdGame_ClaimFreeTicketThenSpendItOnASpin()
	{
		TestScene.BuildPlayScene();
		BirdGameButton entry = Store.birdGameButtonGO.GetComponent<BirdGameButton>();
		// The slot cover's clips, as its LWF flags file lists them.
		EngineHost.RegisterAsset("Test/BirdSlotFlags", new TextAsset("Idle,1,10\nDizzy,11,10\nEnter,21,5\nShrink,26,5\nExplode,31,5\nExplode2,36,5\n"));
		Scenes.Prefab("Prefabs/HUD/BirdGamePrefab", game =>
		{
			GameObject slot = game.GetComponent<BirdGame>().prizeSlotPrefab;
			slot.AddComponent<tk2dUIItem>();
			BirdGameSlot slotScript = slot.AddComponent<BirdGameSlot>();
			Scenes.Wire(slotScript, 1);
			slotScript.coverLwf.animationFlagsPath = "Test/BirdSlotFlags";
		}, typeof(BirdGame));
		EngineHost.Run(2);
		GameObject claimRow = entry.claimTicketButton.transform.parent.gameObject;
		Assert.True(claimRow.activeSelf);

		EngineHost.Press(entry.claimTicketButton.gameObject);

		Assert.Equal(1, (int)Player.gameTicket);
		Assert.False(claimRow.activeSelf);
		Assert.True(Player.GetNextTicketTime() > TestScene.Model<SecurityModel>().GetCurrentTimeUTC());
		Player.ClaimFreeTicket();
		Assert.Equal(1, (int)Player.gameTicket);

		EngineHost.Press(entry.birdGameButton.gameObject);
		EngineHost.Run(2);
		BirdGame game = (BirdGame)UnityEngine.Object.FindObjectOfType(typeof(BirdGame));
		Assert.NotNull(game);
		int diamonds = Player.diamonds;

		EngineHost.Press(game.centerButton.gameObject);

		Assert.Equal(0, (int)Player.gameTicket);
		Assert.Equal(diamonds, (int)Player.diamonds);
		BirdGameSlot[] slots = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(BirdGameSlot)), o => (BirdGameSlot)o);
		BirdGameSlot picked = Array.Find(slots, s => s.slotState == BirdGameSlotState.Covered);
		Assert.NotNull(picked);

		int[] held = Holdings();

		EngineHost.Press(picked.gameObject);

		// The drawn prize is paid once, also if its slot is tapped again.
		Assert.Equal(BirdGameSlotState.Claimed, picked.slotState);
		BirdGamePrize prize = picked.birdGamePrize;
		Assert.NotNull(prize);
		Assert.True(prize.prizeCount > 0);
		EngineHost.Press(picked.gameObject);
		int[] expected = (int[])held.Clone();
		expected[HoldingIndex(prize)] += prize.prizeCount;
		Assert.Equal(expected, Holdings());
		Assert.Equal(0, (int)Player.gameTicket);
	}

	/// <summary>
	/// Gold, diamonds, hearts, then the count of every weapon part.
	/// </summary>
	static int[] Holdings()
	{
		Array parts = Enum.GetValues(typeof(WeaponPartID));
		int[] held = new int[3 + parts.Length];
		held[0] = Player.gold;
		held[1] = Player.diamonds;
		held[2] = Player.hearts;
		for (int i = 0; i < parts.Length; i++)
		{
			held[3 + i] = TestScene.Model<WeaponModel>().GetWeaponPartCount((WeaponPartID)parts.GetValue(i));
		}
		return held;
	}

	static int HoldingIndex(BirdGamePrize prize)
	{
		switch (prize.birdPrizeType)
		{
		case BirdPrizeType.Coin1:
		case BirdPrizeType.Coin2:
			return 0;
		case BirdPrizeType.Diamond1:
		case BirdPrizeType.Diamond2:
			return 1;
		case BirdPrizeType.Heart1:
		case BirdPrizeType.Heart2:
			return 2;
		default:
			return 3 + Array.IndexOf(Enum.GetValues(typeof(WeaponPartID)), prize.weaponPartID);
		}
	}
}
