/*
 * Holds game tuning values that a server info document can override, with each field's initializer
 * as its built-in value. On Start, and again whenever the game controller reports that the server
 * vars document changed, the document's rows are copied into a key-to-text dictionary from a
 * store-specific value column. Each known key is then converted to its field's type. A key that is
 * absent or fails to convert leaves its field at the default passed in, so most fields keep
 * whatever they last held. Most values are static and read directly; a few are instance fields
 * reached through the singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Deriving from Singleton registers this component in Awake, which lets ServerVarsModel.instance
/// find it for the instance fields declared further down and for the update subscription.
/// </summary>
public class ServerVarsModel : Singleton<ServerVarsModel>
{

	// Default values for all server vars
	public static string minVersion = "1.0.0";
	public static string publicVersion = "1.0.0";
	public static bool canDoBlood = false;
	public static float weaponPartDropChanceBase = 0.49f;
	public static float weaponPartDropChanceMin = 0.13f;
	public static float weaponPartDropChanceLevelSlope = -0.03f;
	public static float speedUpCostMultiplier = 20;
	public static int joeBadgeDiamondCost = 500;
	public static int coinDiamondRatio = 25;
	public static float joeBadgeChance = 0.01f;
	public static float mapPartChance = 0.05f;
	public static float minFairySeconds = 120;
	public static float maxFairySeconds = 180;
	public static float bossBattleHP = 300;
	public static float bossBattleHPIncrements = 12;
	public static float bossMaxCapHP = 500;
	public static float battleTime = 60;
	public static int finisherRewardCoins = 20;
	public static bool needToVerifyIAP = true;
	public static int minCharForFeedback = 50;
	public static int cheapPlayerLevel = 1;
	public static int veryCheapPlayerLevel = 10;
	public static float swrvePercentage = 0.2f;
	public static int heartPriceBase = 250;
	public static int heartPriceIncrement = 20;
	public static int facebookDiamond = 100;
	public static string privacyURL = "http://www.studio.example/privacy";

	public static int startingCoin = 1000;
	public static int startingTrophyCount = 1;
	public static int startingDiamond = 0;
	public static int startingHeart = 5;

	/// <summary>
	/// Sized by GameConstants.IAP_TYPE_COUNT, which must be at least six because the loader writes
	/// indices 0 through 5. The zeros here are replaced by the loader's literal defaults on the
	/// first load.
	/// </summary>
	public static int[] iapRewards = new int[GameConstants.IAP_TYPE_COUNT];
	/// <summary>
	/// Two-slot arrays written at indices 0 and 1 by the loader, each slot with its own literal
	/// default rather than its current value.
	/// </summary>
	public static int[] specialIAPRewards = new int[2];
	public static int[] specialIAPCoinRewards = new int[2];
	public static int[] specialIAPHeartRewards = new int[2];

	public static int crownBossDiamond = 5;
	public static int crownBossBonusDiamond = 5;
	public static int morningBattleHour = 9;
	public static int eveningBattleHour = 18;
	public static int hoursCrownBossAvailable = 2;
	public static float crownBossHealth = 300;
	public static float randomRange = 0.5f;

	public static int prizeCoin1 = 200;
	public static int prizeCoin2 = 500;
	public static int prizeHeart1 = 3;
	public static int prizeHeart2 = 5;
	public static int prizeDiamond1 = 10;
	public static int prizeDiamond2 = 40;


	public static float birdGameCoinDiamondRatio = 30f;
	public static int birdGameJoeBadgeDiamondCost = 200;
	public static float birdGameHeartCost = 1;
	public static float hoursPerTicket = 6;
	/// <summary>
	/// Eight continue costs at indices 0 to 7, filled from keys birdGameContinue1Cost through
	/// birdGameContinue8Cost, with defaults 1, 10, 15, 25, 50, 100, 200 and 400.
	/// </summary>
	public static int[] birdGameContinueCost = new int[8];
	public static float birdGameEarlyGameMultiplier = 0.1f;
	public static int birdGameEarlyGameCount = 10;

	public static bool needToByPassServerTimeSync = false;
	public static int minutesToSyncServerTime = 10;
	public static int secondsToRejectTimeSync = 10;
    public static int mintuesDiffTimeHack = 15;
    public static int hoursToReduceTimeHack = 24;
	public static int timeHackThreshold = 5;

	public static bool canLogPlayerOut = true;

	public static int minuteToAutoSave = 2;

	public static float bossDeathAdsChanceIncrement = 0.08f;
	public static float bossDeathAdsChance = 0.3f;
	public static float bossDeathAdsChanceForVeryCheap = 0.6f;
	public static float kiipChance = 0.05f;
	public static int minAdShownGapMinutes = 2;
	public static int videoMaxPerCycle = 5;
	public static int videoCycleMins = 10;
	public static int tt2PromoToShow = 3;
	public static int diamondsPerVideo = 5;
	public static int diamondsPerFairyVideo = 10;

	public static double minAdShownGapMinutes2 = 1.2f;

	public static string startMsgTitle = string.Empty;
	public static string startMsgDesc = string.Empty;
	public static bool startMsgCanClose = true;

	public static int levelBeforePartsDrops = 5;

	public static bool inReview = true;
	public static bool hideGuns = false;

	public static bool nullRefNeedsToCrashGame = false;

	public static bool checkFriendListsFrequently = true;

	/// <summary>
	/// Raw text values keyed by ServerVarsKey. TryGetValue converts them field by field.
	/// </summary>
	private Dictionary<string,string> allServerVars = new Dictionary<string, string>();
	/// <summary>
	/// Unlike the statics above, these are per-instance and read through ServerVarsModel.instance.
	/// They are loaded in the same pass with the same fallback rule.
	/// </summary>
	public bool needToLockPlayerOutForChangingAdID = true;
	public float reviveTimeMin = 7f;
	public float reviveTimeMax = 20f;
	public float reviveTimeIncreaseRate = 0.25f;
	public bool canDoWeaponButton = true;
	public float bossBattleNerf = 0.33f;
	public float bossDuplicateChance = 0.808f;

	protected override void Awake ()
	{
		// Registers this component with InstanceController, which is where the Singleton accessor
		// looks it up.
		base.Awake ();
		// Subscribing in Awake means an update raised before Start still triggers a load through
		// the handler.
		GameController.instance.InfoDocUpdatedDelegate += InfoDocUpdatedHandler;
	}

	// Use this for initialization
	void Start ()
	{
		// First load. Anything reading these values before Start sees the field initializers.
		LoadServerVarsFromInfoDoc ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void InfoDocUpdatedHandler (string docName)
	{
		// The event fires for any document name, so only the server vars document triggers a
		// reload. The match compares against the enum member's ToString text.
		if (docName == GameConstants.INFO_DOC.ServerVarsInfo.ToString ()) {
			if (GameModel.isTestMode) {
				Debug.Log ("ServerVarsInfo Updated. Refreshing server vars...");
			}
			LoadServerVarsFromInfoDoc ();
		}

	}

	/// <summary>
	/// Public entry point to the same private load, so a test or debug tool can force a refresh
	/// without an update event.
	/// </summary>
	public void TestLoadServerVarsFromInfoDoc ()
	{
		LoadServerVarsFromInfoDoc ();
	}

	// Load all server vars
	void LoadServerVarsFromInfoDoc ()
	{
		InfoDoc infoDoc = InfoDocs.GetInfoDoc (GameConstants.INFO_DOC.ServerVarsInfo.ToString ());

		string key = "";
		string value = "";

		string value_column_name = "iOS";
		// Amazon builds read the Amazon column and all other builds the Google column, so each
		// store can carry its own values under the same key.
		if (GameModel.isAmazonAppStore) {
			value_column_name = "Amazon";
		} else {
			value_column_name = "Google";
		}

		// A fresh dictionary per load, so a key deleted from the document is gone here and its
		// field falls back to the default argument below.
		allServerVars = new Dictionary<string, string> ();
		foreach (InfoDocRow row in infoDoc) {
			row.TryGetCell<string> ("ServerVarsKey", out key, true);
			row.TryGetCell<string> (value_column_name, out value, true);
			
			// Indexer assignment rather than Add, so a key repeated in two rows keeps the later
			// row's value instead of throwing.
			allServerVars [key] = value;
		}



		// Each call passes the field's current value as its default. On a refresh, a key that is
		// missing or unparsable in the new document therefore keeps the previous load's value
		// rather than the initializer. For example, if speedUpCostMultiplier was loaded as 30 and
		// the key later disappears, it stays 30.
		TryGetValue<string> (out minVersion, "minVersion", minVersion);
		TryGetValue<string> (out publicVersion, "publicVersion", publicVersion);
		TryGetValue<bool> (out canDoBlood, "canDoBlood", canDoBlood);

		TryGetValue<float> (out weaponPartDropChanceBase, "weaponPartDropChanceBase", weaponPartDropChanceBase);
		TryGetValue<float> (out weaponPartDropChanceMin, "weaponPartDropChanceMin", weaponPartDropChanceMin);
		TryGetValue<float> (out weaponPartDropChanceLevelSlope, "weaponPartDropChanceLevelSlope", weaponPartDropChanceLevelSlope);
		TryGetValue<float> (out speedUpCostMultiplier, "speedUpCostMultiplier", speedUpCostMultiplier);
		TryGetValue<int> (out joeBadgeDiamondCost, "joeBadgeDiamondCost", joeBadgeDiamondCost);
		TryGetValue<int> (out coinDiamondRatio, "coinDiamondRatio", coinDiamondRatio);
		TryGetValue<float> (out joeBadgeChance, "joeBadgeChance", joeBadgeChance);
		TryGetValue<float> (out mapPartChance, "mapPartChance", mapPartChance);
		TryGetValue<float> (out minFairySeconds, "minFairySeconds", minFairySeconds);
		TryGetValue<float> (out maxFairySeconds, "maxFairySeconds", maxFairySeconds);
		TryGetValue<float> (out bossBattleHP, "bossBattleHP", bossBattleHP);
		TryGetValue<float> (out battleTime, "battleTime", battleTime);
		TryGetValue<int> (out finisherRewardCoins, "finisherRewardCoins", finisherRewardCoins);
		TryGetValue<bool> (out needToVerifyIAP, "needToVerifyIAP", needToVerifyIAP);
		TryGetValue<int> (out minCharForFeedback, "minCharForFeedback", minCharForFeedback);
		TryGetValue<int> (out cheapPlayerLevel, "cheapPlayerLevel", cheapPlayerLevel);
		TryGetValue<int> (out veryCheapPlayerLevel, "veryCheapPlayerLevel", veryCheapPlayerLevel);
		// The document key here is percentForSwrve, not the field's own name, so the row must use
		// that text.
		TryGetValue<float> (out swrvePercentage, "percentForSwrve", swrvePercentage);
		TryGetValue<int> (out heartPriceBase, "heartPriceBase", heartPriceBase);
		TryGetValue<int> (out heartPriceIncrement, "heartPriceIncrement", heartPriceIncrement);
		TryGetValue<int> (out facebookDiamond, "facebookDiamond", facebookDiamond);

		TryGetValue<int> (out startingCoin, "startingCoin", startingCoin);
		TryGetValue<int> (out startingTrophyCount, "startingTrophyCount", startingTrophyCount);
		TryGetValue<int> (out startingDiamond, "startingDiamond", startingDiamond);
		TryGetValue<int> (out startingHeart, "startingHeart", startingHeart);

		// These slots use literal defaults, not their current values, so a missing key resets
		// them. If diamonds3 is absent on a refresh, iapRewards[2] becomes 1210 even if an earlier
		// load set another number.
		TryGetValue<int> (out iapRewards [0], "diamonds1", 220);
		TryGetValue<int> (out iapRewards [1], "diamonds2", 580);
		TryGetValue<int> (out iapRewards [2], "diamonds3", 1210);
		TryGetValue<int> (out iapRewards [3], "diamonds4", 3200);
		TryGetValue<int> (out iapRewards [4], "diamonds5", 6600);
		TryGetValue<int> (out iapRewards [5], "diamonds6", 15500);
		TryGetValue<int> (out specialIAPRewards [0], "special1", 1500);
		TryGetValue<int> (out specialIAPRewards [1], "special2", 2000);
		TryGetValue<int> (out specialIAPCoinRewards [0], "specialCoin1", 7500);
		TryGetValue<int> (out specialIAPCoinRewards [1], "specialCoin2", 20000);
		TryGetValue<int> (out specialIAPHeartRewards [0], "specialHeart1", 15);
		TryGetValue<int> (out specialIAPHeartRewards [1], "specialHeart2", 30);

		TryGetValue<int> (out crownBossDiamond, "crownBossDiamond", crownBossDiamond);
		TryGetValue<int> (out crownBossBonusDiamond, "crownBossBonusDiamond", crownBossBonusDiamond);
		TryGetValue<int> (out morningBattleHour, "morningBattleHour", morningBattleHour);
		TryGetValue<int> (out eveningBattleHour, "eveningBattleHour", eveningBattleHour);
		TryGetValue<int> (out hoursCrownBossAvailable, "hoursCrownBossAvailable", hoursCrownBossAvailable);
		TryGetValue<float> (out crownBossHealth, "crownBossHealth", crownBossHealth);
		TryGetValue<float> (out randomRange, "randomRange", randomRange);

		TryGetValue<int> (out prizeCoin1, "prizeCoin1", prizeCoin1);
		TryGetValue<int> (out prizeCoin2, "prizeCoin2", prizeCoin2);
		TryGetValue<int> (out prizeHeart1, "prizeHeart1", prizeHeart1);
		TryGetValue<int> (out prizeHeart2, "prizeHeart2", prizeHeart2);
		TryGetValue<int> (out prizeDiamond1, "prizeDiamond1", prizeDiamond1);
		TryGetValue<int> (out prizeDiamond2, "prizeDiamond2", prizeDiamond2);

		TryGetValue<float> (out birdGameCoinDiamondRatio, "birdGameCoinDiamondRatio", birdGameCoinDiamondRatio);
		TryGetValue<int> (out birdGameJoeBadgeDiamondCost, "birdGameJoeBadgeDiamondCost", birdGameJoeBadgeDiamondCost);
		TryGetValue<float> (out birdGameHeartCost, "birdGameHeartCost", birdGameHeartCost);
		TryGetValue<float> (out hoursPerTicket, "hoursPerTicket", hoursPerTicket);
		// Same literal-default pattern. The keys count from 1 while the indices count from 0, so
		// birdGameContinue1Cost fills index 0.
		TryGetValue<int> (out birdGameContinueCost [0], "birdGameContinue1Cost", 1);
		TryGetValue<int> (out birdGameContinueCost [1], "birdGameContinue2Cost", 10);
		TryGetValue<int> (out birdGameContinueCost [2], "birdGameContinue3Cost", 15);
		TryGetValue<int> (out birdGameContinueCost [3], "birdGameContinue4Cost", 25);
		TryGetValue<int> (out birdGameContinueCost [4], "birdGameContinue5Cost", 50);
		TryGetValue<int> (out birdGameContinueCost [5], "birdGameContinue6Cost", 100);
		TryGetValue<int> (out birdGameContinueCost [6], "birdGameContinue7Cost", 200);
		TryGetValue<int> (out birdGameContinueCost [7], "birdGameContinue8Cost", 400);
		TryGetValue<float> (out birdGameEarlyGameMultiplier, "birdGameEarlyGameMultiplier", birdGameEarlyGameMultiplier);
		TryGetValue<int> (out birdGameEarlyGameCount, "birdGameEarlyGameCount", birdGameEarlyGameCount);

		TryGetValue<bool> (out needToByPassServerTimeSync, "needToByPassServerTimeSync", needToByPassServerTimeSync);
		TryGetValue<int> (out minutesToSyncServerTime, "minutesToSyncServerTime", minutesToSyncServerTime);
		TryGetValue<int> (out secondsToRejectTimeSync, "secondsToRejectTimeSync", secondsToRejectTimeSync);
	    // The lookup uses the key text exactly as written here, and the dictionary's default
	    // string comparer is case-sensitive, so the document row must use this same spelling.
	    TryGetValue<int> (out mintuesDiffTimeHack, "mintuesDiffTimeHack", mintuesDiffTimeHack);
	    TryGetValue<int> (out hoursToReduceTimeHack, "hoursToReduceTimeHack", hoursToReduceTimeHack);
		TryGetValue<int> (out timeHackThreshold, "timeHackThreshold", timeHackThreshold);
     
		TryGetValue<bool> (out canLogPlayerOut, "canLogPlayerOut", canLogPlayerOut);

		TryGetValue<int> (out minuteToAutoSave, "minuteToAutoSave", minuteToAutoSave);

		TryGetValue<float> (out bossDeathAdsChance, "bossDeathAdsChance", bossDeathAdsChance);
		TryGetValue<float> (out bossDeathAdsChanceForVeryCheap, "bossDeathAdsChanceForVeryCheap", bossDeathAdsChanceForVeryCheap);
		TryGetValue<float> (out bossDeathAdsChanceIncrement, "bossDeathAdsChanceIncrement", bossDeathAdsChanceIncrement);
		TryGetValue<float> (out kiipChance, "kiipChance", kiipChance);
		TryGetValue<int> (out minAdShownGapMinutes, "minAdShownGapMinutes", minAdShownGapMinutes);
		TryGetValue<double> (out minAdShownGapMinutes2, "minAdShownGapMinutes2", minAdShownGapMinutes2);

		TryGetValue<int> (out videoMaxPerCycle, "videoMaxPerCycle", videoMaxPerCycle);
		TryGetValue<int> (out videoCycleMins, "videoCycleMins", videoCycleMins);
		TryGetValue<int> (out diamondsPerVideo, "diamondsPerVideo", diamondsPerVideo);
		TryGetValue<int> (out tt2PromoToShow, "tt2PromoToShow", tt2PromoToShow);
		TryGetValue<int> (out diamondsPerFairyVideo, "diamondsPerFairyVideo", diamondsPerFairyVideo);

		TryGetValue<string> (out startMsgTitle, "startMsgTitle", startMsgTitle);
		TryGetValue<string> (out startMsgDesc, "startMsgDesc", startMsgDesc);
		TryGetValue<bool> (out startMsgCanClose, "startMsgCanClose", startMsgCanClose);

		// Instance fields load after all the statics in the same call, so a handler reading both
		// sees one consistent refresh.
		TryGetValue<bool> (out needToLockPlayerOutForChangingAdID, "needToLockPlayerOutForChangingAdID", needToLockPlayerOutForChangingAdID);
		TryGetValue<float> (out reviveTimeMin, "reviveTimeMin", reviveTimeMin);
		TryGetValue<float> (out reviveTimeMax, "reviveTimeMax", reviveTimeMax);
		TryGetValue<float> (out reviveTimeIncreaseRate, "reviveTimeIncreaseRate", reviveTimeIncreaseRate);
		TryGetValue<bool> (out canDoWeaponButton, "canDoWeaponButton", canDoWeaponButton);
		TryGetValue<float> (out bossBattleNerf, "bossBattleNerf", bossBattleNerf);
		TryGetValue<bool> (out nullRefNeedsToCrashGame, "nullRefNeedsToCrashGame", nullRefNeedsToCrashGame);
		TryGetValue<bool> (out inReview, "inReview", inReview);
		TryGetValue<bool> (out hideGuns, "hideGuns", hideGuns);
		TryGetValue<bool> (out checkFriendListsFrequently, "checkFriendListsFrequently", checkFriendListsFrequently);
		TryGetValue<float> (out bossDuplicateChance, "bossDuplicateChance", bossDuplicateChance);
		TryGetValue<string> (out privacyURL, "privacyURL", privacyURL);
	}
	
	/// <summary>
	/// Generic conversion shared by every field, where T picks the parse path. The out target is
	/// written on every path, even when the key is absent.
	/// </summary>
	void TryGetValue<T> (out T variable, string key, T defaultValue)
	{
		// Assigned first because an out parameter must be set before returning. This also makes
		// the default the result when the key is missing or conversion throws.
		variable = defaultValue;
	
		if (allServerVars.ContainsKey (key)) {
			// An int field given text such as "1.5" or "3000000000" makes the conversion throw a
			// format or overflow error. The catch below turns that into a warning while the
			// default stays.
			try {
				// If the target type is an enum type, 
				if (typeof(T).IsEnum) {
					// Parse using Enum.Parse()
					// System.Enum.Parse accepts numeric string and also enum label
					variable = (T)System.Enum.Parse (typeof(T), allServerVars [key].ToString ());
				} else {
					// Convert.ChangeType parses by the invariant culture, so a decimal value such as
					// "0.5" reads the same on every device locale. Bool values must read "True" or "False"
					// in any letter case.
					variable = (T)System.Convert.ChangeType (allServerVars [key], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
				}
			} catch (Exception e) {
				// Only logs, so the load moves on to the next field and one bad row cannot stop
				// the rest from loading.
				Debug.LogWarning ("ChangeType failed: " + e.ToString () + ": convert " + allServerVars [key].ToString () + " to " + typeof(T).ToString ());
			}
		}
	}
	
	void OnDestroy ()
	{
		// Pairs with the subscription in Awake, so later document updates no longer call into this
		// destroyed component.
		GameController.instance.InfoDocUpdatedDelegate -= InfoDocUpdatedHandler;	
	}
	
}
