/*
 * Forwards game events to GameAnalytics. On Start it subscribes to resource, trophy, weapon,
 * weapon-part and XP change events, and on OnDestroy it unsubscribes the same handlers. Each
 * change becomes a design, resource or progression event. Public helpers log purchases, tutorial
 * steps, objectives and ad outcomes, and every design event goes through LogEvent, which turns
 * dotted names into colon-separated ones.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;


public class AnalyticsModel : Singleton<AnalyticsModel>
{
    public AnalyticsModel()
        : base()
    {
    }

    void Start()
    {
        GameAnalytics.Initialize();
        Singleton<GameController>.instance.GoldUpdatedDelegate += GoldUpdatedHandler;
        Singleton<GameController>.instance.DiamondUpdatedDelegate += DiamondUpdatedHandler;
        Singleton<GameController>.instance.HeartUpdatedDelegate += HeartUpdatedHandler;
        Singleton<GameController>.instance.BossTrophyUpdatedDelegate += BossTrophyUpdatedHandler;
        Singleton<WeaponModel>.instance.gotNewWeaponDelegate += GotNewWeaponHandler;
        WeaponModel.weaponPartCountChangedDelegate += WeaponPartCountChangedHandler;
        Singleton<GameController>.instance.XPUpdatedDelegate += PlayerXPUpdatedHandler;
    }

    void OnDestroy()
    {
        Singleton<GameController>.instance.GoldUpdatedDelegate -= GoldUpdatedHandler;
        Singleton<GameController>.instance.DiamondUpdatedDelegate -= DiamondUpdatedHandler;
        Singleton<GameController>.instance.HeartUpdatedDelegate -= HeartUpdatedHandler;
        Singleton<GameController>.instance.BossTrophyUpdatedDelegate -= BossTrophyUpdatedHandler;
        Singleton<WeaponModel>.instance.gotNewWeaponDelegate -= GotNewWeaponHandler;
        WeaponModel.weaponPartCountChangedDelegate -= WeaponPartCountChangedHandler;
        Singleton<GameController>.instance.XPUpdatedDelegate -= PlayerXPUpdatedHandler;
    }

    void Update()
    {
    }

    /////////////////////////////////////////////////////////////////////////
    // Helper functions
    /////////////////////////////////////////////////////////////////////////

    public void LogIAP(IAPItem iIapItem, string currencyCode, decimal cost, string receipt, string signature, PurchaseType purchaseType, string itemName)
    {
        // Cost is sent in cents and truncated: 4.99 becomes 499, and 0.999 becomes 99.
        GameAnalytics.NewBusinessEventGooglePlay(currencyCode, (int)(cost * 100), "Diamonds", "" + iIapItem, "BANK", receipt, signature);

		string eventID = "IAP.Conversion." + purchaseType;
		// The item name is appended only when non-empty; for example, item "Pack1" turns
		// "IAP.Conversion.<type>" into "IAP.Conversion.<type>.Pack1".
		if (itemName != null && itemName.Length > 0) 
		{ 
			eventID += "." + itemName; 
		}
		LogEvent (eventID);
    }

    private string GetMinutesPlayed()
    {
        // Whole minutes, truncated: 90.7 minutes becomes "90".
        return "" + ((int)Singleton<PlayerModel>.instance.GetTimeElapsed().TotalMinutes);
    }

    public void LogTutorialStart()
    {
        Dictionary<string, string> myDict = new Dictionary<string, string>();
        myDict.Add("Time", GetMinutesPlayed());
        LogEvent("Tutorial.Start", myDict);
    }

    public void LogTutorialFinished(string tutorialID)
    {
        Dictionary<string, string> myDict = new Dictionary<string, string>();
        myDict.Add("Time", GetMinutesPlayed());
        LogEvent("Tutorial.Finished." + tutorialID, myDict);
    }

	/// <summary>
	/// Only the increment is forwarded, and LogResourceGain drops zero and negative increments, so
	/// spending reported through these events is not logged.
	/// </summary>
	private void GoldUpdatedHandler (int total, int increment) {LogResourceGain (ResourceType.Coin, increment);}
	private void DiamondUpdatedHandler (int total, int increment) {LogResourceGain (ResourceType.Diamond, increment);}
	private void HeartUpdatedHandler (int total, int increment) {LogResourceGain (ResourceType.Heart, increment);}
    private void BossTrophyUpdatedHandler(int total, int increment)
    {
        // The running total names both events; for example, a third trophy logs
        // "BossTrophy.Received.3" and the progression "boss3".
        LogEvent("BossTrophy.Received." + total);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "boss" + total);
    }
    private void GotNewWeaponHandler(WeaponID weaponID)
    {
        // Weapons that require assembly count as unique unlocks and all others as coin unlocks;
        // both then log the specific weapon ID.
        if (Singleton<WeaponModel>.instance.GetWeaponInfo(weaponID).RequireAssembly)
        {
            LogEvent("Weapon.Unique.Unlocked");
        }
        else
        {
            LogEvent("Weapon.Coin.Unlocked");
        }
        LogEvent("Weapon.Received." + weaponID);
    }
    
    private void WeaponPartCountChangedHandler(WeaponPartID iWeaponPartID, int iCount, int iOffset)
    {
        // The sign of the offset picks received or spent, and an offset of zero logs nothing; each
        // change logs a general event and a part-specific one.
        if (iOffset > 0)
        {
            LogEvent("WeaponPart.Received");
            LogEvent("WeaponPart.Received." + iWeaponPartID);
        }
        else if (iOffset < 0)
        {
            LogEvent("WeaponPart.Spent");
            LogEvent("WeaponPart.Spent." + iWeaponPartID);
        }
    }
    private void PlayerXPUpdatedHandler(int level, int xp, int levelUpXP, bool hasLevelUp)
    {
        // Only level-ups are logged, named by the new level.
        if (hasLevelUp)
        {
            LogEvent("Player.LeveledUp." + level);
        }
    }
    
    public void NewObjectiveCompletedEvent(int completedObjectiveCount)
    {
        LogEvent("Objective.Completed." + completedObjectiveCount);
    }
    
    public void LogResourceGain(ResourceType currency, double amount)
    {
        // Zero and negative amounts are ignored; the double is narrowed to float for the SDK call.
        if (amount > 0)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency + "", (float)amount, "MISC", "MISC");
        }
    }

    public void LogPurchaseItem(string itemName, ResourceType currency, int cost, int quantity = 1)
    {
        // Purchases are logged as a resource sink, with the item name as the item ID.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency + "", cost, "MISC", itemName);
    }

    public void LogFairyShown()
    {
        LogEvent("Fairy.Shown");
    }

    public void LogFairyClicked()
    {
        LogEvent("Fairy.Clicked");
    }

    public void LogFairyVideoShown()
    {
        LogEvent("FairyVideo.Shown");
    }

    public void LogFairyVideoAccepted()
    {
        LogEvent("FairyVideo.Accepted");
    }
    
    public void LogFreeDiamondsVideoCompleted()
    {
        LogEvent("FreeDiamondVideo.Completed");
    }

    public void LogBossKillInterstitialCompleted()
    {
        LogEvent("BossKillInterstitial.Completed");
    }

    public void LogBirdGameVideoCompleted()
    {
        LogEvent("BirdGameVideo.Completed");
    }

    public void LogEvent(string iEvent, Dictionary<string, string> iPayLoad = null)
    {
        // Dots become colons; for example, "Weapon.Received.Sword" is sent as
        // "Weapon:Received:Sword".
        string formatedEvent = iEvent.Replace(".", ":");
        GameAnalytics.NewDesignEvent(formatedEvent);
    }
}
