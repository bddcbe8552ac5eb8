/*
 * Spawns fairies at random intervals during play and, when ActivateRandomFairyPowerUp is called,
 * rolls a weighted random bonus and grants it either at once or after the player goes through a
 * rewarded-video panel. Timed bonuses are stored in activePowerUps with a UTC expiry, and Update
 * polls twice a second to reset each expired one to its neutral value. Other code reads the bonus
 * properties and GetFairyBonusMagnitudeByCategory, and notifications poll GetActivePowerUpTime for
 * their countdowns. On the video path the rolled bonus waits in videoFairyPowerUp and the panel in
 * currentFairyAdPanelScript until the panel's yes or close delegate, or
 * FairyAdsPanelVideoButtonPressed, settles it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Passed on to FairyScript and from there to the chest drop; FairyScript.MoveInFairy sets up the
/// entry path and timed exit only for Normal.
/// </summary>
public enum FairyType {
    Normal,
    Present
}

public class FairyController : Singleton<FairyController> {

	public GameObject fairyPrefab;

    /// <summary>
    /// These multipliers sit at 1 while no matching bonus runs; ActivateFairyPowerUp sets them to
    /// the bonus magnitude and DeactivateFairyPowerUp puts them back to 1.
    /// </summary>
    public float increseDamageBonus { get; private set; }
    public float decreaseCooldownBonus { get; private set; }
    public float increseDamageCategoryBonus { get; private set; }
    public float decreaseReviveTimeBonus { get; private set; }
    /// <summary>
    /// Neutral value is 0 rather than 1, and the bonus text shows it as "+magnitude".
    /// </summary>
    public float coinBossHitBonus { get; private set; }

    /// <summary>
    /// Maps each running timed bonus to its UTC expiry. A key here marks the bonus as active and
    /// also keeps it out of the random roll, so the same timed bonus is not rolled again while it
    /// runs.
    /// </summary>
    private Dictionary<FairyBonusID, DateTime> activePowerUps = new Dictionary<FairyBonusID, DateTime>(Comparers.FairyBonusIDComparer);

    public bool canShowVideos = false;
    /// <summary>
    /// Bonus waiting on the video panel; set when a movie bonus is rolled and cleared once it is
    /// granted or the panel is closed.
    /// </summary>
    private FairyBonusInfo videoFairyPowerUp = null;
    private FairyVideoPanel currentFairyAdPanelScript = null;

    /// <summary>
    /// Rolled again each time IncreaseDamageCategory activates; GetFairyBonusString reads it, so
    /// text built before any activation names this default category.
    /// </summary>
    private WeaponCategory bonusCategory = WeaponCategory.Animal;

    /// <summary>
    /// The timer and interval throttle expiry checks to about twice a second rather than every
    /// frame.
    /// </summary>
    private float updateTimer;
    private float updateTime = 0.5f;
    /// <summary>
    /// Holds off the close delegate until SetCanCloseFairyPanelSoon sets it 1.5 s after the video
    /// panel opens.
    /// </summary>
    private bool canCloseFairyPanel = false;

    private void Start() {
		StartCoroutine(FairyMoveManager());

        increseDamageBonus = 1f;
        decreaseCooldownBonus = 1f;
        increseDamageCategoryBonus = 1f;
        decreaseReviveTimeBonus = 1f;

        coinBossHitBonus = 0f;

        // Removed again in Destroy via OnDestroy, so the ads model stops calling back into a
        // destroyed controller.
        Singleton<AdsModel>.instance.VideoWatchedDelegate += VideoWatchedHandler;
	}
    private void Destroy() {
        // The ads model may already be gone during scene teardown or on quit.
        if (Singleton<AdsModel>.instance != null) {
            Singleton<AdsModel>.instance.VideoWatchedDelegate -= VideoWatchedHandler;
        }
    }
    private void OnDestroy() {
        Destroy();
    }

    /// <summary>
    /// Only fairy-triggered videos pay diamonds here; the power-up itself is granted through the
    /// panel flow.
    /// </summary>
    private void VideoWatchedHandler(AdsModel.VideoTrigger trigger) {
        if (trigger == AdsModel.VideoTrigger.Fairy) {
            Singleton<PlayerModel>.instance.AddDiamond(ServerVarsModel.diamondsPerFairyVideo);
            Singleton<AnalyticsModel>.instance.LogFairyVideoAccepted();
        }
    }

    /// <summary>
    /// At 60 fps deltaTime is about 0.0167, so the check runs roughly every 31 frames; the timer is
    /// reset to 0 instead of reduced, so the overshoot is dropped.
    /// </summary>
    private void Update() {
        updateTimer += Time.deltaTime;
        if (updateTimer > updateTime) {
            CheckActivePowerUps();
            updateTimer = 0f;
        }
    }

    /// <summary>
    /// Each pass waits a random time between the server-set bounds, then spawns only if the game is
    /// in play and the player has reached the unlock level; otherwise that slot is skipped and the
    /// next wait begins.
    /// </summary>
    private IEnumerator FairyMoveManager() {
    	while (true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(ServerVarsModel.minFairySeconds, ServerVarsModel.maxFairySeconds));
            if (Singleton<GameController>.instance.currentGameState == GameState.InGame &&
                Singleton<PlayerModel>.instance.level >= GameConstants.LEVEL_UNLOCK_FAIRY) {
                CreateAndMoveFairy(FairyType.Normal);
            }
        }
    }

    /// <summary>
    /// Places the fairy just above the top edge of the orthographic view at the right or left edge
    /// by coin flip; FairyScript.MoveInFairy reads the sign of x to pick its side. Example:
    /// orthographic size 5 and aspect 0.5 give a start of (±2.5, 7).
    /// </summary>
    private void CreateAndMoveFairy (FairyType fairyType) {
        GameObject prefabObject = Instantiate(fairyPrefab);
        if (prefabObject != null) {
                FairyScript prefabScript = prefabObject.GetComponent<FairyScript>();
                if (prefabScript != null) {
                    float cameraHeight = Camera.main.orthographicSize;
                    float screenWidth = Camera.main.aspect * cameraHeight;
                    Vector3 position =  new Vector3(screenWidth, cameraHeight + 2f);
                    if (UnityEngine.Random.value > .5f) {
                        position.x = position.x * -1f;
                    }
                    prefabObject.transform.position = position;
                    prefabScript.MoveInFairy(fairyType);
                }
        }
        Singleton<AnalyticsModel>.instance.LogFairyShown();
    }

    public void TestFairy() {
        CreateAndMoveFairy(FairyType.Normal);
    }

    /// <summary>
    /// Walks the dictionary summing each chance and takes the first entry whose running sum exceeds
    /// the roll and that is not already active, so the result depends on enumeration order.
    /// Example: chances 0.3, 0.5, 0.2 and a roll of 0.6 pick the second entry (sum 0.8); if that
    /// one is active the third (sum 1.0) is taken instead.
    /// </summary>
    public void ActivateRandomFairyPowerUp(Vector3 position, bool goldDiamondFairy = false) {
        Dictionary<FairyBonusID, FairyBonusInfo> fairyInfos = Singleton<FairyModel>.instance.allFairyInfo;
        if (fairyInfos == null) {
            return;
        }

        FairyBonusInfo fairyPowerUp = null;

        double random = UnityEngine.Random.Range(0f, 1f);
        double lastProbability = 0;

        foreach (KeyValuePair<FairyBonusID, FairyBonusInfo> fairyInfo in fairyInfos) {
            if (fairyInfo.Value != null) {
                lastProbability += fairyInfo.Value.chance;
                if (lastProbability > random && !activePowerUps.ContainsKey(fairyInfo.Key)) {
                    fairyPowerUp = fairyInfo.Value;
                    break;
                }
            }
        }

        if (fairyPowerUp != null) {
            Debug.LogError("fairyPowerUp:"+fairyPowerUp.fairyBonusID);
        }

        // Reached when the roll is above the chance total or every remaining candidate is active;
        // without a Coins row nothing is granted.
        if (fairyPowerUp == null) {
            if (fairyInfos.ContainsKey(FairyBonusID.Coins)) {
                fairyPowerUp = fairyInfos[FairyBonusID.Coins];
            }
        }

        if (fairyPowerUp != null) {
            // Movie bonuses are held back and a video panel opens instead; any previous panel is
            // destroyed first so only one is tracked.
            if (fairyPowerUp.movie) {
                videoFairyPowerUp = fairyPowerUp;

                if (currentFairyAdPanelScript != null) {
                    currentFairyAdPanelScript.Destroy();
                }

                currentFairyAdPanelScript = Singleton<PanelModel>.instance.CreateFairyVideoPanel(fairyPowerUp);
                // The panel must not close itself on button press; ConfirmedViewAd and
                // CancelViewAd decide when it goes.
                currentFairyAdPanelScript.pressButtonDestroyPanel = false;
                currentFairyAdPanelScript.bigCloseButtonNeedToDestroyPanel = false;
                currentFairyAdPanelScript.yesButtonDelegate += ConfirmedViewAd;
                currentFairyAdPanelScript.closeButtonDelegate += CancelViewAd;

                Singleton<AnalyticsModel>.instance.LogFairyVideoShown();
                canCloseFairyPanel = false;
                StartCoroutine(SetCanCloseFairyPanelSoon());
            }
            else {
                ActivateFairyPowerUp(fairyPowerUp, position);
            }
        }
    }

    /// <summary>
    /// Coins, diamonds, hearts and the pirate ship are one-off grants, and magnitude is cut to an
    /// int count, so 7.9 drops 7. Every other ID gets an expiry of now plus duration seconds;
    /// assigning through the indexer overwrites an existing expiry rather than adding to it.
    /// </summary>
    private void ActivateFairyPowerUp(FairyBonusInfo fairyPowerUp, Vector3 position) {
        Singleton<NotificationModel>.instance.CreateFairyNotification(fairyPowerUp);

        if (fairyPowerUp.fairyBonusID == FairyBonusID.Coins) {
            Singleton<StageController>.instance.DropCoins((int)fairyPowerUp.magnitude, position);
        }
        else if (fairyPowerUp.fairyBonusID == FairyBonusID.Diamonds ||
            fairyPowerUp.fairyBonusID == FairyBonusID.DiamondsPlus) {
            Singleton<StageController>.instance.DropDiamonds((int)fairyPowerUp.magnitude, position,false);
        }
        else if (fairyPowerUp.fairyBonusID == FairyBonusID.Hearts) {
            Singleton<StageController>.instance.DropHearts((int)fairyPowerUp.magnitude, position, false);
        }
        else if (fairyPowerUp.fairyBonusID == FairyBonusID.PirateShip) {
            Singleton<PlayerModel>.instance.AddGameTicket(1);
        }
        else {
            activePowerUps[fairyPowerUp.fairyBonusID] = Singleton<GameController>.instance.GetCurrentTimeUTC() + new TimeSpan(0, 0, fairyPowerUp.duration);
            if (fairyPowerUp.fairyBonusID == FairyBonusID.IncreaseDamage) {
                increseDamageBonus = fairyPowerUp.magnitude;
            }
            else if (fairyPowerUp.fairyBonusID == FairyBonusID.DecreaseCooldown) {
                decreaseCooldownBonus = fairyPowerUp.magnitude;
            }
            else if (fairyPowerUp.fairyBonusID == FairyBonusID.DecreaseReviveTime) {
                decreaseReviveTimeBonus = fairyPowerUp.magnitude;
            }
            else if (fairyPowerUp.fairyBonusID == FairyBonusID.CoinBossHit) {
                coinBossHitBonus = fairyPowerUp.magnitude;
            }
            else if (fairyPowerUp.fairyBonusID == FairyBonusID.IncreaseDamageCategory) {
                // Each WeaponCategory value has equal odds; the int overload of Random.Range
                // excludes its upper bound, so the index stays inside the array.
                WeaponCategory[] values = (WeaponCategory[])System.Enum.GetValues(typeof(WeaponCategory));
                bonusCategory = values[UnityEngine.Random.Range(0, values.Length)];
                increseDamageCategoryBonus = fairyPowerUp.magnitude;
            }
        }
    }

    /// <summary>
    /// Restores the neutral value for the ID (0 for CoinBossHit, 1 for the others) and drops its
    /// expiry; IDs without a multiplier only lose their entry.
    /// </summary>
    private void DeactivateFairyPowerUp(FairyBonusID fairyBonusID) {
        if (fairyBonusID == FairyBonusID.IncreaseDamage) {
            increseDamageBonus = 1f;
        }
        else if (fairyBonusID == FairyBonusID.DecreaseCooldown) {
            decreaseCooldownBonus = 1f;
        }
        else if (fairyBonusID == FairyBonusID.DecreaseReviveTime) {
            decreaseReviveTimeBonus = 1f;
        }
        else if (fairyBonusID == FairyBonusID.CoinBossHit) {
            coinBossHitBonus = 0f;
        }
        else if (fairyBonusID == FairyBonusID.IncreaseDamageCategory) {
            increseDamageCategoryBonus = 1f;
        }

        if (activePowerUps.ContainsKey(fairyBonusID)) {
            activePowerUps.Remove(fairyBonusID);
        }
    }

    /// <summary>
    /// Gives the category multiplier only while that bonus runs and the weapon's category matches
    /// the rolled one; otherwise 1, so callers can multiply unconditionally.
    /// </summary>
    public float GetFairyBonusMagnitudeByCategory(WeaponID currentWeapon) {
        if (activePowerUps.ContainsKey(FairyBonusID.IncreaseDamageCategory)) {
            WeaponInfo weaponInfo = Singleton<WeaponModel>.instance.GetWeaponInfo(currentWeapon);
            if (weaponInfo != null && bonusCategory == weaponInfo.weaponCategory) {
                return increseDamageCategoryBonus;
            }
        }
        return 1f;
    }
    

    private void CheckActivePowerUps() {
        if (activePowerUps.Count > 0) {
            // Keys are copied first because DeactivateFairyPowerUp removes entries, and removing
            // from a dictionary during its own enumeration throws.
            List<FairyBonusID> keys = new List<FairyBonusID>(activePowerUps.Keys);
            foreach(FairyBonusID fairyBonusID in keys) {
                if (activePowerUps[fairyBonusID] <= Singleton<GameController>.instance.GetCurrentTimeUTC()) {
                    DeactivateFairyPowerUp(fairyBonusID);
                }
            }
        }
    }

    /// <summary>
    /// Returns zero for an untracked bonus and for one whose expiry has passed but that
    /// CheckActivePowerUps has not yet swept.
    /// </summary>
    public TimeSpan GetActivePowerUpTime(FairyBonusID powerUpID) {
        if (activePowerUps.ContainsKey(powerUpID) &&
            activePowerUps[powerUpID] > Singleton<GameController>.instance.GetCurrentTimeUTC()) {
            TimeSpan diffTimer = activePowerUps[powerUpID] - Singleton<GameController>.instance.GetCurrentTimeUTC(); 
            return diffTimer;
        }
        return TimeSpan.Zero;
    }

    private IEnumerator SetCanCloseFairyPanelSoon() {
        yield return new WaitForSeconds(1.5f);
        canCloseFairyPanel = true;
    }

    /// <summary>
    /// The yes button serves two steps: once the panel reports the reward can be collected, the
    /// held bonus is granted at the chest position and the panel closed; before that, the press
    /// starts the rewarded video and hides the small close button.
    /// </summary>
    private void ConfirmedViewAd(PanelScript iPanelScript) {
        if (currentFairyAdPanelScript != null) {
        	if (currentFairyAdPanelScript.CanCollectReward()) {
				if (videoFairyPowerUp != null) {
	                ActivateFairyPowerUp(videoFairyPowerUp, GetChestPosition());
	                videoFairyPowerUp = null;
	            }

				currentFairyAdPanelScript.Destroy();
        	}
        	else {
        		currentFairyAdPanelScript.ForceRewardSoon();
                currentFairyAdPanelScript.ShowSmallCloseButton(false);
        		Singleton<AdsModel>.instance.ShowRewardedVideo(AdsModel.VideoTrigger.Fairy);
        	}
        }
    }
    /// <summary>
    /// Ignored during the first 1.5 s; after that, closing throws away the held bonus.
    /// </summary>
    private void CancelViewAd(PanelScript iPanelScript) {
        if (canCloseFairyPanel) {
            iPanelScript.Destroy();
            videoFairyPowerUp = null;
        }
    }

    private void ServerSyncedHandler(bool iSynced) {
        canShowVideos = iSynced;
    }

    /// <summary>
    /// Called when no video is available; it clears canShowVideos and still puts the open panel
    /// into its watched state.
    /// </summary>
    public void HandleNoMoreVideo() {
        canShowVideos = false;
        if (currentFairyAdPanelScript != null) {
            currentFairyAdPanelScript.SetVideoWatched();
        }

        if (GameModel.isTestMode) {
            Debug.Log("no more video to be watched, disable fairy trying to do ads until syncedServerTimeDelegate is called");
        }
    }

    public void HandleShowingInterstitial() {
        if (currentFairyAdPanelScript != null) {
            currentFairyAdPanelScript.HandleShowingInterstitial();
        }

        if (GameModel.isTestMode) {
            Debug.Log("no more video to be watched, chaning button to click ads");
        }
    }


    /// <summary>
    /// Only forwards completion to the open panel; the bonus is granted later by ConfirmedViewAd or
    /// FairyAdsPanelVideoButtonPressed.
    /// </summary>
    public void HandleFinishedWatchingVideo() {
        if (currentFairyAdPanelScript != null) {
            currentFairyAdPanelScript.SetVideoWatched();
        }

        if (GameModel.isTestMode) {
            Debug.Log("GH: Finished watching video, reward player!");
        }
    }

    /// <summary>
    /// The held bonus is cleared after use, so repeated presses grant it at most once.
    /// </summary>
    public void FairyAdsPanelVideoButtonPressed() {
        if (videoFairyPowerUp != null) {
            ActivateFairyPowerUp(videoFairyPowerUp, GetChestPosition());
            videoFairyPowerUp = null;
        }
        if (currentFairyAdPanelScript != null) {
            currentFairyAdPanelScript.Destroy();
        }
    }

    /// <summary>
    /// Returns an empty string for null input or an ID with no branch. Percent bonuses show
    /// magnitude × 100, but DecreaseCooldown shows 100 / magnitude: a cooldown magnitude of 0.5 and
    /// a damage magnitude of 2 both read "200%".
    /// </summary>
    public string GetFairyBonusString(FairyBonusInfo fairyInfo) {
        string fairyBonus = string.Empty;
        if (fairyInfo != null) {
            FairyBonusID fairyBonusID = fairyInfo.fairyBonusID;
            LocalizationModel localizationModel =  Singleton<LocalizationModel>.instance;

            if (fairyBonusID == FairyBonusID.CoinBossHit) {
                fairyBonus = "+" + fairyInfo.magnitude.ToString() + " " + localizationModel.GetLocalizedString("FAIRY_ID_" + fairyBonusID.ToString());
            }
            else if (fairyBonusID == FairyBonusID.DecreaseCooldown) {
                float v = ((1f/fairyInfo.magnitude) * 100f);
                fairyBonus =  v + "% " +localizationModel.GetLocalizedString("FAIRY_ID_" + fairyBonusID.ToString());
            }
            else if (fairyBonusID == FairyBonusID.DecreaseReviveTime) {
                float v = fairyInfo.magnitude * 100;
                fairyBonus = v + "% " +localizationModel.GetLocalizedString("FAIRY_ID_" + fairyBonusID.ToString());
            }
            else if (fairyBonusID == FairyBonusID.IncreaseDamage) {
                float v = (fairyInfo.magnitude * 100);
                fairyBonus = v + "% " +localizationModel.GetLocalizedString("FAIRY_ID_" + fairyBonusID.ToString());
            }
            else if (fairyBonusID == FairyBonusID.IncreaseDamageCategory) {
                float v = (fairyInfo.magnitude * 100);
                // The localized template holds an [XXX] slot that gets the localized name of the
                // current bonusCategory.
                fairyBonus = v + "% " + Utils.ReplaceStringInString(localizationModel.GetLocalizedString("FAIRY_ID_" + fairyBonusID.ToString()), "[XXX]", localizationModel.GetLocalizedString(bonusCategory.ToString()));
            }
            else if (fairyBonusID == FairyBonusID.Coins) {
                fairyBonus = "+" + fairyInfo.magnitude.ToString() + " " +localizationModel.GetLocalizedString("COINS");
            }
            else if (fairyBonusID == FairyBonusID.Diamonds ||
                fairyBonusID == FairyBonusID.DiamondsPlus) {
                fairyBonus = "+" + fairyInfo.magnitude.ToString() + " " +localizationModel.GetLocalizedString("DIAMONDS");
            }
            else if (fairyBonusID == FairyBonusID.PirateShip) {
                fairyBonus = "+1 " +localizationModel.GetLocalizedString("FREE_BIRD_GAME");
            }
            else if (fairyBonusID == FairyBonusID.Hearts) {
                fairyBonus = "+" + fairyInfo.magnitude.ToString() + " " +localizationModel.GetLocalizedString("HEARTS");
            }
        }

        return fairyBonus;
    }


    /// <summary>
    /// Drop point is the top surface of the stage's bottom wall at x = 0: a wall at y = -6 with
    /// collider height 2 gives (0, -5, 0). Falls back to the origin when there is no stage or
    /// collider.
    /// </summary>
    private Vector3 GetChestPosition() {
        if (Singleton<StageController>.instance.currentStage != null) {
            BoxCollider boxCollider = Singleton<StageController>.instance.currentStage.bottomWallGO.GetComponent<BoxCollider>();
            if (boxCollider != null) {
                float yPosition;
                Vector3 objectTransform = boxCollider.transform.position;
                yPosition = objectTransform.y + (boxCollider.size.y / 2f);
                return  new Vector3(0f, yPosition, 0f);
            }
        }
        return Vector3.zero;
    }
}
