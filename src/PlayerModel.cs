using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's own state: gold, diamonds, hearts, boss trophies, bird game tickets, XP and level,
/// rewards granted by the server, and the timers and counts of the starter pack, free videos, free
/// tickets and the bird game. Every change raises the matching GameController delegate with the new
/// total and the change. Levels come from the "LevelInfo" sheet; the state is saved through
/// ISavable.
/// </summary>
public class PlayerModel : Singleton<PlayerModel>, ISavable
{
	/// <summary>
	/// One row of the LevelInfo sheet. LevelUpXP is the XP needed to go from this level to the
	/// next; the rewards are given on reaching this level.
	/// </summary>
	private class LevelInfo
	{
		public int levelUpXP;
		public float bonusEarnRate;
		public float beginnerBonus;
		public int diamondReward;
		public int heartReward;
	}

	/// <summary>
	/// Hearts given by one BuyHearts, or by the heart funding panel.
	/// </summary>
	private const int HEARTS_PER_PURCHASE = 1;

	// currencies
	public ObscuredInt gold { get; private set; }
	public ObscuredInt diamonds { get; private set; }
	public ObscuredInt hearts { get; private set; }
	public ObscuredInt bossTrophies { get; private set; }
	public ObscuredInt gameTicket { get; private set; }

	// level
	public ObscuredInt level { get; private set; }
	/// <summary>
	/// XP gained within the current level; it starts again from the rest on each level up.
	/// </summary>
	public ObscuredInt xp { get; private set; }

	// running totals of the rewards the server has granted, so a sync only pays the difference
	public ObscuredInt goldRewards { get; private set; }
	public ObscuredInt diamondRewards { get; private set; }

	// timers and counts
	public DateTime starterPackExpireTime { get; private set; }
	/// <summary>
	/// UTC ticks at which the free video count starts over.
	/// </summary>
	public long freeVideoTime { get; private set; }
	public ObscuredInt videoCount;
	public ObscuredInt birdGamePlayCount { get; private set; }
	private DateTime lastFreeTicketTime;

	// options and flags
	public bool optionPushNotifications = true;
	public bool shownAccountCreationPrompt;

	/// <summary>
	/// Fractions of gold from AddGold(float), kept until they add up to a whole coin.
	/// </summary>
	private float goldFraction;

	private TimeSpan timePlayedBeforeSession;
	private float sessionStartTime;

	private Dictionary<int, LevelInfo> allLevelInfo;
	private bool loaded;

	/// <summary>
	/// XP needed to leave the current level; 0 when the level has no row.
	/// </summary>
	public int LevelUpXP
	{
		get
		{
			LevelInfo info = GetLevelInfo(level);
			return info != null ? info.levelUpXP : 0;
		}
	}

	/// <summary>
	/// Extra share of the gold earned from hits at the current level, e.g. 0.1 adds 10%.
	/// </summary>
	public float bonusEarnRate
	{
		get
		{
			LevelInfo info = GetLevelInfo(level);
			return info != null ? info.bonusEarnRate : 0f;
		}
	}

	/// <summary>
	/// Multiplier of the gold per hit for new players; 1 when the level gives none.
	/// </summary>
	public float beginnerBonus
	{
		get
		{
			LevelInfo info = GetLevelInfo(level);
			return info != null ? info.beginnerBonus : 1f;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if (allLevelInfo == null)
		{
			LoadLevelInfo();
		}
		// A model that no save has loaded yet starts as a new game.
		if (!loaded)
		{
			LoadSaveDict(new SaveDict());
		}

		Singleton<GameController>.instance.BossKilledDelegate += BossKilledHandler;
		Singleton<GameController>.instance.InfoDocUpdatedDelegate += InfoDocUpdatedHandler;
	}

	private void OnDestroy()
	{
		if (Singleton<GameController>.instance != null)
		{
			Singleton<GameController>.instance.BossKilledDelegate -= BossKilledHandler;
			Singleton<GameController>.instance.InfoDocUpdatedDelegate -= InfoDocUpdatedHandler;
		}
	}

	#region Level info

	/// <summary>
	/// Reads the LevelInfo sheet: one row per level with the columns Level and LevelUpXP (rows
	/// without them are skipped) and the optional BonusEarnRate (default 0), BeginnerBonus (default
	/// 1), DiamondReward and HeartReward (default 0). A repeated Level makes Add throw.
	/// </summary>
	private void LoadLevelInfo()
	{
		allLevelInfo = new Dictionary<int, LevelInfo>();
		InfoDoc infoDoc = InfoDocs.GetInfoDoc("LevelInfo");
		if (infoDoc == null)
		{
			Debug.LogError("LevelInfo not found: the player cannot level up.");
			return;
		}

		foreach (InfoDocRow row in infoDoc)
		{
			int rowLevel;
			if (!row.TryGetCell("Level", out rowLevel))
			{
				Debug.LogError("Level parsing failed in LevelInfo");
				continue;
			}

			LevelInfo info = new LevelInfo();
			if (!row.TryGetCell("LevelUpXP", out info.levelUpXP))
			{
				Debug.LogError("LevelUpXP parsing failed at " + rowLevel);
				continue;
			}
			if (!row.TryGetCell("BonusEarnRate", out info.bonusEarnRate, false))
			{
				info.bonusEarnRate = 0f;
			}
			if (!row.TryGetCell("BeginnerBonus", out info.beginnerBonus, false))
			{
				info.beginnerBonus = 1f;
			}
			if (!row.TryGetCell("DiamondReward", out info.diamondReward, false))
			{
				info.diamondReward = 0;
			}
			if (!row.TryGetCell("HeartReward", out info.heartReward, false))
			{
				info.heartReward = 0;
			}

			allLevelInfo.Add(rowLevel, info);
		}
	}

	private LevelInfo GetLevelInfo(int iLevel)
	{
		if (allLevelInfo == null)
		{
			LoadLevelInfo();
		}

		LevelInfo info;
		allLevelInfo.TryGetValue(iLevel, out info);
		return info;
	}

	private void InfoDocUpdatedHandler(string docName)
	{
		if (docName == "LevelInfo")
		{
			LoadLevelInfo();
		}
	}

	#endregion

	#region Currencies

	public void AddGold(int amount)
	{
		gold = Math.Max(0, gold + amount);

		GameController gameController = Singleton<GameController>.instance;
		if (gameController != null && gameController.GoldUpdatedDelegate != null)
		{
			gameController.GoldUpdatedDelegate(gold, amount);
		}
	}

	/// <summary>
	/// Gold earned from hits: a gain grows by bonusEarnRate, and fractions are kept until they make
	/// a whole coin. Example: 1.5 gold twice at a rate of 0 adds 1, then 2.
	/// </summary>
	public void AddGold(float amount)
	{
		if (amount > 0f)
		{
			amount *= 1f + bonusEarnRate;
		}

		goldFraction += amount;
		int wholeGold = (int)goldFraction;
		goldFraction -= wholeGold;

		if (wholeGold != 0)
		{
			AddGold(wholeGold);
		}
	}

	public void AddDiamond(int amount)
	{
		diamonds = Math.Max(0, diamonds + amount);

		GameController gameController = Singleton<GameController>.instance;
		if (gameController != null && gameController.DiamondUpdatedDelegate != null)
		{
			gameController.DiamondUpdatedDelegate(diamonds, amount);
		}
	}

	public void AddHeart(int amount)
	{
		hearts = Math.Max(0, hearts + amount);

		GameController gameController = Singleton<GameController>.instance;
		if (gameController != null && gameController.HeartUpdatedDelegate != null)
		{
			gameController.HeartUpdatedDelegate(hearts, amount);
		}
	}

	public void AddBossTrophy()
	{
		bossTrophies = bossTrophies + 1;

		GameController gameController = Singleton<GameController>.instance;
		if (gameController != null && gameController.BossTrophyUpdatedDelegate != null)
		{
			gameController.BossTrophyUpdatedDelegate(bossTrophies, 1);
		}
	}

	public void AddGameTicket(int amount)
	{
		gameTicket = Math.Max(0, gameTicket + amount);

		GameController gameController = Singleton<GameController>.instance;
		if (gameController != null && gameController.GameTicketUpdatedDelegate != null)
		{
			gameController.GameTicketUpdatedDelegate(gameTicket);
		}
	}

	/// <summary>
	/// Only checks; the caller spends the gold and opens a coin funding panel when it is short.
	/// </summary>
	public bool HaveEnoughGold(int amount)
	{
		return gold >= amount;
	}

	/// <summary>
	/// When diamonds are short and showFundingPanel is set, opens the diamond funding panel for the
	/// missing amount, tagged with the purchase type and item name for analytics. Only checks; the
	/// caller spends the diamonds.
	/// </summary>
	public bool HaveEnoughDiamond(int amount, bool showFundingPanel = false, PurchaseType purchaseType = PurchaseType.Unknown, string itemName = "")
	{
		if (diamonds >= amount)
		{
			return true;
		}

		if (showFundingPanel)
		{
			Singleton<PanelModel>.instance.CreateDiamondFundingPanel(amount - diamonds, purchaseType, itemName);
		}
		return false;
	}

	/// <summary>
	/// Diamonds that buy the given gold, at coinDiamondRatio coins per diamond, rounded up. Example:
	/// 60 coins at 25 cost 3.
	/// </summary>
	public int GetDiamondCostForCoin(int coins)
	{
		if (coins <= 0)
		{
			return 0;
		}

		int ratio = Math.Max(1, ServerVarsModel.coinDiamondRatio);
		return (coins + ratio - 1) / ratio;
	}

	/// <summary>
	/// Spends a heart on a revive; false when there is none.
	/// </summary>
	public bool TryUseHeart()
	{
		if (hearts <= 0)
		{
			return false;
		}

		AddHeart(-1);
		return true;
	}

	/// <summary>
	/// Gold price of a heart purchase: heartPriceBase plus heartPriceIncrement for every level above
	/// the first.
	/// </summary>
	public int GetCoinCostForHearts()
	{
		return ServerVarsModel.heartPriceBase + ServerVarsModel.heartPriceIncrement * Math.Max(0, level - 1);
	}

	/// <summary>
	/// Buys hearts with gold, or opens the heart funding panel (pay in diamonds) when gold is short.
	/// </summary>
	public void BuyHearts()
	{
		int cost = GetCoinCostForHearts();
		if (HaveEnoughGold(cost))
		{
			AddGold(-cost);
			AddHeart(HEARTS_PER_PURCHASE);
			Singleton<AnalyticsModel>.instance.LogPurchaseItem("Hearts", ResourceType.Coin, cost, HEARTS_PER_PURCHASE);
		}
		else
		{
			Singleton<PanelModel>.instance.CreateHeartFundingPanel(cost);
		}
	}

	/// <summary>
	/// The heart funding panel has taken the diamonds; this gives the hearts.
	/// </summary>
	public void BoughtHeartsThoughPanel()
	{
		AddHeart(HEARTS_PER_PURCHASE);
	}

	/// <summary>
	/// Pays the part of the server's gold reward total that has not been paid yet.
	/// </summary>
	public void ClaimGoldReward(int amount)
	{
		goldRewards = goldRewards + amount;
		AddGold(amount);
	}

	public void ClaimDiamondReward(int amount)
	{
		diamondRewards = diamondRewards + amount;
		AddDiamond(amount);
	}

	#endregion

	#region XP

	/// <summary>
	/// Adds XP and levels up each time it reaches LevelUpXP, while the sheet has a next level; at
	/// the top level XP stops at LevelUpXP. A level up opens the level-up panel before the XP
	/// delegate fires.
	/// </summary>
	public void AddXP(int amount)
	{
		int oldLevel = level;
		float oldBonusEarnRate = bonusEarnRate;
		int newXP = Math.Max(0, xp + amount);
		int diamondRewardTotal = 0;
		int heartRewardTotal = 0;

		int levelUpXP = LevelUpXP;
		while (levelUpXP > 0 && newXP >= levelUpXP && GetLevelInfo(level + 1) != null)
		{
			newXP -= levelUpXP;
			level = level + 1;
			LevelInfo reachedLevel = GetLevelInfo(level);
			diamondRewardTotal += reachedLevel.diamondReward;
			heartRewardTotal += reachedLevel.heartReward;
			levelUpXP = LevelUpXP;
		}
		if (levelUpXP > 0 && newXP > levelUpXP)
		{
			newXP = levelUpXP;
		}
		xp = newXP;

		bool hasLevelUp = level > oldLevel;
		if (hasLevelUp)
		{
			GiveLevelUpRewards(oldBonusEarnRate, diamondRewardTotal, heartRewardTotal);
		}

		GameController gameController = Singleton<GameController>.instance;
		if (gameController != null && gameController.XPUpdatedDelegate != null)
		{
			gameController.XPUpdatedDelegate(level, xp, LevelUpXP, hasLevelUp);
		}
	}

	/// <summary>
	/// Up to MAX_DROPPED_DIAMOND_COUNT diamonds and MAX_DROPPED_HEART_COUNT hearts are handed out
	/// by the level-up panel; the rest is given here. Without a panel everything is given here.
	/// </summary>
	private void GiveLevelUpRewards(float oldBonusEarnRate, int diamondRewardTotal, int heartRewardTotal)
	{
		int diamondRewardDropped = Math.Min(diamondRewardTotal, GameConstants.MAX_DROPPED_DIAMOND_COUNT);
		int heartRewardDropped = Math.Min(heartRewardTotal, GameConstants.MAX_DROPPED_HEART_COUNT);

		PanelModel panelModel = Singleton<PanelModel>.instance;
		LevelUpPanel levelUpPanel = null;
		if (panelModel != null)
		{
			levelUpPanel = panelModel.CreateLevelUpPanel(level, oldBonusEarnRate, bonusEarnRate, diamondRewardTotal, heartRewardTotal, diamondRewardDropped, heartRewardDropped);
		}
		if (levelUpPanel == null)
		{
			diamondRewardDropped = 0;
			heartRewardDropped = 0;
		}

		if (diamondRewardTotal > diamondRewardDropped)
		{
			AddDiamond(diamondRewardTotal - diamondRewardDropped);
		}
		if (heartRewardTotal > heartRewardDropped)
		{
			AddHeart(heartRewardTotal - heartRewardDropped);
		}
	}

	private void BossKilledHandler(BossID bossID)
	{
		AddXP(GameConstants.XP_PER_BOSS_KILL);
	}

	#endregion

	#region Timers and counts

	/// <summary>
	/// A free ticket is due hoursPerTicket after the last one was claimed; the first one at once.
	/// </summary>
	public DateTime GetNextTicketTime()
	{
		return lastFreeTicketTime.AddHours(ServerVarsModel.hoursPerTicket);
	}

	/// <summary>
	/// Gives one ticket if it is due by the server-checked clock; otherwise does nothing.
	/// </summary>
	public void ClaimFreeTicket()
	{
		DateTime now = Singleton<SecurityModel>.instance.GetCurrentTimeUTC();
		if (now < GetNextTicketTime())
		{
			return;
		}

		lastFreeTicketTime = now;
		AddGameTicket(1);
	}

	/// <summary>
	/// Starts the free video cycle: the count starts over videoCycleMins from now.
	/// </summary>
	public void UpdateNextFreeVideoTime()
	{
		freeVideoTime = Singleton<SecurityModel>.instance.GetCurrentTimeUTC().AddMinutes(ServerVarsModel.videoCycleMins).Ticks;
	}

	public void IncrementBirdGamePlayCount()
	{
		birdGamePlayCount = birdGamePlayCount + 1;
	}

	/// <summary>
	/// Total time played, over all sessions.
	/// </summary>
	public TimeSpan GetTimeElapsed()
	{
		return timePlayedBeforeSession + TimeSpan.FromSeconds(Time.realtimeSinceStartup - sessionStartTime);
	}

	#endregion

	#region Savable

	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		saveDict.Add("gold", (int)gold);
		saveDict.Add("diamonds", (int)diamonds);
		saveDict.Add("hearts", (int)hearts);
		saveDict.Add("bossTrophies", (int)bossTrophies);
		saveDict.Add("gameTicket", (int)gameTicket);
		saveDict.Add("level", (int)level);
		saveDict.Add("xp", (int)xp);
		saveDict.Add("goldRewards", (int)goldRewards);
		saveDict.Add("diamondRewards", (int)diamondRewards);
		// Times are stored as raw ticks.
		saveDict.Add("starterPackExpireTime", starterPackExpireTime.Ticks);
		saveDict.Add("freeVideoTime", freeVideoTime);
		saveDict.Add("videoCount", (int)videoCount);
		saveDict.Add("birdGamePlayCount", (int)birdGamePlayCount);
		saveDict.Add("lastFreeTicketTime", lastFreeTicketTime.Ticks);
		saveDict.Add("timePlayed", GetTimeElapsed().Ticks);
		saveDict.Add("optionPushNotifications", optionPushNotifications);
		saveDict.Add("shownAccountCreationPrompt", shownAccountCreationPrompt);
		return saveDict;
	}

	/// <summary>
	/// Missing keys give a new game: the server's starting gold, diamonds, hearts and trophies,
	/// level 1, a starter pack offer open for STARTER_PACK_AVAILABLE_HOURS from now and a free
	/// ticket due at once.
	/// </summary>
	public void LoadSaveDict(SaveDict saveDict)
	{
		gold = saveDict.GetValueOrDefault<int>("gold", ServerVarsModel.startingCoin);
		diamonds = saveDict.GetValueOrDefault<int>("diamonds", ServerVarsModel.startingDiamond);
		hearts = saveDict.GetValueOrDefault<int>("hearts", ServerVarsModel.startingHeart);
		bossTrophies = saveDict.GetValueOrDefault<int>("bossTrophies", ServerVarsModel.startingTrophyCount);
		gameTicket = saveDict.GetValueOrDefault<int>("gameTicket", 0);
		level = saveDict.GetValueOrDefault<int>("level", 1);
		xp = saveDict.GetValueOrDefault<int>("xp", 0);
		goldRewards = saveDict.GetValueOrDefault<int>("goldRewards", 0);
		diamondRewards = saveDict.GetValueOrDefault<int>("diamondRewards", 0);
		starterPackExpireTime = new DateTime(saveDict.GetValueOrDefault<long>("starterPackExpireTime", DateTime.UtcNow.AddHours(GameConstants.STARTER_PACK_AVAILABLE_HOURS).Ticks));
		freeVideoTime = saveDict.GetValueOrDefault<long>("freeVideoTime", 0);
		videoCount = saveDict.GetValueOrDefault<int>("videoCount", 0);
		birdGamePlayCount = saveDict.GetValueOrDefault<int>("birdGamePlayCount", 0);
		lastFreeTicketTime = new DateTime(saveDict.GetValueOrDefault<long>("lastFreeTicketTime", 0));
		timePlayedBeforeSession = new TimeSpan(saveDict.GetValueOrDefault<long>("timePlayed", 0));
		sessionStartTime = Time.realtimeSinceStartup;
		optionPushNotifications = saveDict.GetValueOrDefault<bool>("optionPushNotifications", true);
		shownAccountCreationPrompt = saveDict.GetValueOrDefault<bool>("shownAccountCreationPrompt", false);
		goldFraction = 0f;
		loaded = true;
	}

	#endregion
}
