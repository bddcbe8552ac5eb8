/*
 * Drives Vungle video ads. It initialises the SDK with one rewarded and one non-rewarded
 * placement, shows or loads ads on request, and reports completed rewarded views through
 * VideoWatchedDelegate with the VideoTrigger given when the ad was requested. A show request for
 * an ad that is not ready sets a pending flag and starts a load; when the SDK reports the
 * placement playable, that flag makes OnVungleVideoLoaded retry the show. Boss kills can trigger a
 * non-rewarded ad depending on the player's spending category, a time gap and a growing chance. It
 * also opens store pages for cross promotion and rating, and grants diamond rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AdsModel : Singleton<AdsModel>, ISavable
{
    /// <summary>
    /// Identifies what a rewarded video was requested for; None is the value until a rewarded video
    /// is first requested.
    /// </summary>
    public enum VideoTrigger
    {
        Fairy,
        BossDeath,
        FreeDiamond,
        FreeCoin,
        BirdGame,
        None
    };

    private string TAG_FAIRY = "fairy";
    private string TAG_DEFAULT = "default";


    private bool showVideoAfterFetched = false;
    private bool showIntAfterFetched = false;

    private bool showUnIncentVideoFetched = false;

    public Action<VideoTrigger> VideoWatchedDelegate;
    public Action<VideoTrigger> VideoFailedDelegate;

    private string currentTag = "default";

    private bool isVungleInit = false;
    private string vungleRewardedVideoID = string.Empty;
    private string vungleNonRewardedVideoID = string.Empty;

    /// <summary>
    /// Pending-show flags: set when a show is requested, cleared once playAd is called or the
    /// placement finishes.
    /// </summary>
    private bool userActivatedRewardAd = false;
    private bool userActivatedNonRewardAd = false;

    /// <summary>
    /// Kept between ShowRewardedVideo and the finish event so the watched delegate receives the
    /// trigger the ad was requested for.
    /// </summary>
    private VideoTrigger rewardAfterVideo = VideoTrigger.None;

    /// <summary>
    /// Starting at MinValue makes the first gap check pass for cheap players, since the elapsed
    /// minutes are then enormous.
    /// </summary>
    private DateTime lastAdsShownTime;

    /// <summary>
    /// Current probability for cheap players; it grows after each missed roll and resets to the
    /// server base value after an ad is shown.
    /// </summary>
    private float bossDeathAdChance;

    private void Start()
    {
        InitVungle();

        lastAdsShownTime = DateTime.MinValue;
        bossDeathAdChance = ServerVarsModel.bossDeathAdsChance;

        // The same handler is removed in OnDestroy.
        Singleton<GameController>.instance.BossKilledDelegate += BossKilledHandler;
    }

    /// <summary>
    /// Forwards application pause and resume to the SDK.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }

    private void InitVungle()
    {
        string appID = string.Empty;

        appID = "YOUR_VUNGLE_APP_ID";

        vungleRewardedVideoID = "YOUR_VUNGLE_REWARDED_PLACEMENT_ID";
        vungleNonRewardedVideoID = "YOUR_VUNGLE_NONREWARDED_PLACEMENT_ID";

        // Dictionary keys must be unique, so the two placement IDs have to differ or this
        // initializer throws.
        Dictionary<string, bool> placements = new Dictionary<string, bool>()
        {
            { vungleNonRewardedVideoID, false },
            { vungleRewardedVideoID, false }
        };

        string[] placementsKeyArray = new string[placements.Keys.Count];
        placements.Keys.CopyTo(placementsKeyArray,0);

        Vungle.init(
            appID,
            placementsKeyArray
        );

        // Both show methods return immediately until this event sets isVungleInit; consent is
        // marked accepted at the same moment.
        Vungle.onInitializeEvent += () =>
        {
            Vungle.updateConsentStatus(Vungle.Consent.Accepted);
            isVungleInit = true;
        };

        Vungle.adPlayableEvent += (string placementID, bool adPlayable) => 
        {
            OnVungleVideoLoaded(placementID, adPlayable);
        };

        Vungle.onAdStartedEvent += (string placementID) => {
        };

        Vungle.onAdFinishedEvent += (string placementID, AdFinishedEventArgs args) => {
            OnVungleVideoFinished(placementID, args);
        };
    }

    private void BossKilledHandler(BossID bossID)
    {
        // Waits two seconds before deciding; Invoke looks the helper up by name, so it must keep
        // this exact name.
        Invoke("BossKilledHandlerHelper", 2.0f);
    }

    private void BossKilledHandlerHelper()
    {
        // No ad is shown while a boss battle or finisher sequence is running.
        if (Singleton<BossBattleController>.instance.isDoingBattleSequence || Singleton<FinisherController>.instance.isDoingFinisherSequence)
        {
            return;
        }

        // The very-cheap check runs first and uses a fixed chance with no time gap; players in
        // neither category never get boss-death ads.
        if (Singleton<IAPModel>.instance.IsPlayerVERYCheap())
        {
            if (UnityEngine.Random.value < ServerVarsModel.bossDeathAdsChanceForVeryCheap)
            {
                lastAdsShownTime = DateTime.UtcNow;
                ShowNonRewardedVideo();
            }
        }
        else if (Singleton<IAPModel>.instance.IsPlayerCheap()) 
        {
            // Cheap players need at least minAdShownGapMinutes2 minutes since the last ad. After
            // that, each miss adds the increment: with base 0.1 and increment 0.05, two misses
            // give 0.15 and then 0.2, and a shown ad resets the chance to 0.1.
            if ((DateTime.UtcNow - lastAdsShownTime).TotalMinutes >= ServerVarsModel.minAdShownGapMinutes2)
            {
                if (UnityEngine.Random.value < bossDeathAdChance)
                {
                    lastAdsShownTime = DateTime.UtcNow;
                    ShowNonRewardedVideo();
                    bossDeathAdChance = ServerVarsModel.bossDeathAdsChance;
                }
                else
                {
                    bossDeathAdChance += ServerVarsModel.bossDeathAdsChanceIncrement;
                }
            }
        }
    }

    private void OnVungleVideoLoaded(string placementID, bool adPlayable) 
    {
        // A playable report shows the ad only while a show request is still pending, so loads
        // started by OnVungleVideoFinished do not play on their own.
        if (placementID == vungleNonRewardedVideoID && adPlayable == true)
        {
            if (userActivatedNonRewardAd)
            {
                ShowNonRewardedVideo();
            }
        }
        else if (placementID == vungleRewardedVideoID)
        {
            if (adPlayable)
            {
                if (userActivatedRewardAd)
                {
                    ShowRewardedVideo(rewardAfterVideo);
                }
            }
        }
    }

    public void ShowNonRewardedVideo()
    {
        if (isVungleInit == false)
        {
            return;
        }

        userActivatedNonRewardAd = true;
        // When no ad is ready the flag stays set, and the load result arrives through
        // adPlayableEvent, which calls back into this method.
        if (!Vungle.isAdvertAvailable(vungleNonRewardedVideoID))
        {
            Vungle.loadAd(vungleNonRewardedVideoID);
        }
        else
        {
            Dictionary<string, object> options = new Dictionary<string, object>();
            options["orientation"] = true;

            Vungle.playAd(options, vungleNonRewardedVideoID);
            userActivatedNonRewardAd = false;
        }
    }

    public void ShowRewardedVideo(VideoTrigger rewardType)
    {
        if (isVungleInit == false)
        {
            return;
        }

        userActivatedRewardAd = true;
        rewardAfterVideo = rewardType;
        if (!Vungle.isAdvertAvailable(vungleRewardedVideoID))
        {
            // Blocks the screen for four seconds while the rewarded ad loads; the blocker is
            // removed by time, not by the ad becoming ready.
            StartCoroutine(DoScreenBlocker());
            Vungle.loadAd(vungleRewardedVideoID); 
        }
        else
        {
            Dictionary<string, object> options = new Dictionary<string, object>();
            options["orientation"] = true;

            Vungle.playAd(options, vungleRewardedVideoID);
            userActivatedRewardAd = false;
        }
    }

    private void OnVungleVideoFinished(string placementID, AdFinishedEventArgs args)
    {
        if (placementID == vungleRewardedVideoID)
        {
            userActivatedRewardAd = false;
            // The reward fires only for a completed view; a skipped or closed ad just clears the
            // pending flag.
            if (args.IsCompletedView && VideoWatchedDelegate != null)
            {
                VideoWatchedDelegate(rewardAfterVideo);
            }
        }
        else if (placementID == vungleNonRewardedVideoID)
        {
            userActivatedNonRewardAd = false;
        }

        //Always Load a video after done showing one
        if (!Vungle.isAdvertAvailable(placementID))
        {
            Vungle.loadAd(placementID); 
        }
    }

    private IEnumerator DoScreenBlocker()
    {
        // The ID returned by AddScreenBlocker is kept so this coroutine removes only its own
        // blocker.
        int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
        yield return new WaitForSeconds(4);
        Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
    }

    private void OnDestroy()
    {
        Singleton<GameController>.instance.BossKilledDelegate -= BossKilledHandler;
    }

    #region Game Cross Promotion
    public void ShowTT2Page()
    {
        string targetURL = string.Empty;
        string TT2_PACKAGE_NAME = GetTT2AppID();

        if (!GameModel.isAmazonAppStore)
        {            
            targetURL = "market://details?id=" + TT2_PACKAGE_NAME;
        }
        else
        {
            targetURL = "amzn://apps/android?p=" + TT2_PACKAGE_NAME;
        }

        if (GameModel.isTestMode)
        {
            // The URL is only logged in test mode; it is opened either way.
            Debug.Log("Opening TT2 game page:" + targetURL);
        }
        Application.OpenURL(targetURL);        
    }

    private string GetTT2AppID()
    {
        string result = "1120294802";

        if (GameModel.isAmazonAppStore)
        {
            result = "com.gartatro.taptitans2";
        }
        else
        {
            result = "com.gartatro.taptitans2";
        }

        return result;
    }
    #endregion
    #region Rate Game Page
    public void ShowRateGamePage()
    {
        string targetURL = GetRateGameURL();
        
        if (GameModel.isTestMode)
        {
            Debug.Log("Opening Rate game page:" + targetURL);
        }
        Application.OpenURL(targetURL);
    }

    /// <summary>
    /// Uses the same store-scheme choice as ShowTT2Page, but with this game's own package name.
    /// </summary>
    private string GetRateGameURL()
    {
        string result = string.Empty;        
        string PACKAGE_NAME = GetAppID();
     
        if (!GameModel.isAmazonAppStore)
        {
            result = "market://details?id=" + PACKAGE_NAME;
        }
        else
        {
            result = "amzn://apps/android?p=" + PACKAGE_NAME; 
        }

        return result;
    }

    private string GetAppID()
    {
        string result = "1034018838";

        if (GameModel.isAmazonAppStore)
        {
            result = "com.gartatro.beattheboss4";
        }
        else
        {
            result = "com.gartatro.beattheboss4";
        }

        return result;
    }
    #endregion
    #region Init & Save Game Data
    /// <summary>
    /// Nothing is saved or restored for ads; both ISavable methods carry no data.
    /// </summary>
    public SaveDict GetSaveDict()
    {
        SaveDict saveDict = new SaveDict();

        return saveDict;
    }

    public void LoadSaveDict(SaveDict saveDict)
    {

    }
    #endregion
    #region Reward
    /// <summary>
    /// Diamonds are added before the optional alert, so the grant happens even when showPanel is
    /// false. With a quantity of 50 the alert reads the localized reward text, a space, the
    /// localized diamond word, then "x 50".
    /// </summary>
    public void RewardDiamonds(int quantity, bool showPanel)
    {
        Singleton<PlayerModel>.instance.AddDiamond(quantity);

        if (showPanel)
        {
            string rewardDiamond = Singleton<LocalizationModel>.instance.GetLocalizedString("DIAMOND_REWARD");

            string diamond = Singleton<LocalizationModel>.instance.GetLocalizedString("DIAMOND");
            string rewardString = rewardDiamond + " " + diamond + " x " + quantity;
            Singleton<PanelModel>.instance.CreateAlertPanel(rewardString, AlertPanelSize.Normal);
        }
    }
    #endregion
}
