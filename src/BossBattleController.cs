/*
 * Runs a timed boss battle as a chain of coroutines, with isDoingBattleSequence as the guard that
 * lets only one battle run. StartBossBattle sets the guard and starts StartBossBattleEnum. That
 * coroutine waits for a stage, works out the boss HP, builds the HUD and red border, then hands
 * off to DoBossBattle. DoBossBattle counts the timer down, samples the damage rate and calls
 * EndBossBattle when time runs out, HP reaches zero or the game leaves InGame. On a loss the boss
 * is stored for the failed panel's retry or cancel callbacks; on a win rewards are paid, sometimes
 * after a finisher, and CleanUpBossBattle clears the guard and the battle visuals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("_Controller/BossBattle")]
public class BossBattleController : Singleton<BossBattleController>
{
    #region private vars
    /// <summary>
    /// Created on the first battle and reused while it exists. A retry after a loss reinitializes
    /// the same HUD, because the failed path only destroys it when the game has left InGame.
    /// </summary>
    private BossBattleHUD bossBattleHUD;
    /// <summary>
    /// Set to null once it is handed to FadeOutBorder, so the next battle builds a new border
    /// instead of reusing one that is fading out.
    /// </summary>
    private GameObject bossBattleRedBorder;

    /// <summary>
    /// Filled only on a loss so that RetryBossBattle, called from the failed panel, can restart the
    /// same fight; RetryBossBattle clears both fields.
    /// </summary>
    private BossScript failedBossScript;
    private BossID failedBossID;

    /// <summary>
    /// DoBossBattle writes the live boss HP here each frame and uses it to restore HP when the boss
    /// object is replaced mid-battle.
    /// </summary>
    private float lastRecordedHP;
    #endregion

    /// <summary>
    /// Length in seconds of each damage-rate sampling window in DoBossBattle.
    /// </summary>
    public float defenceTestTime = 10.0f;
    /// <summary>
    /// Damage per second above which the boss is sent into a defend or run-around state; for
    /// example, 80 HP lost over a 10 s window is 8 per second, which is above 7.
    /// </summary>
    public float thresholdHPPerSecond = 7.0f;
    #region properties
    /// <summary>
    /// True from StartBossBattle until cleanup, a retry, or an abort on an already defeated boss;
    /// while true, StartBossBattle does nothing.
    /// </summary>
    public bool isDoingBattleSequence { get; private set; }
    #endregion

    #region protected methods
    void Start()
    {
        isDoingBattleSequence = false;
    }

    void Update()
    {
        //NOTE: Testing code
        if (GameModel.isTestMode)
        {
            // Holding right Shift and pressing B starts a battle against the local boss with a
            // fixed ID, but only when none is running.
            if (Input.GetKey(KeyCode.RightShift) &&
                Input.GetKeyDown(KeyCode.B))
            {
                if (!isDoingBattleSequence)
                {
                    StartBossBattle(BossController.instance.GetLocalBoss(), BossID.LennieSecurity);
                }
            }
        }
    }
    #endregion

    #region private methods

    /// <summary>
    /// The flag is set before the coroutine starts, so a second call in the same frame is rejected.
    /// </summary>
    public void StartBossBattle(BossScript bossToBattle, BossID battleBossID)
    {
        if (!isDoingBattleSequence)
        {
            isDoingBattleSequence = true;
            StartCoroutine(StartBossBattleEnum(bossToBattle, battleBossID));
        }
    }

    IEnumerator StartBossBattleEnum(BossScript bossToBattle, BossID battleBossID)
    {
        // Random matching is switched off before the battle begins.
        MultiplayerController.instance.SetRandomMatching(false);

        while (StageController.instance.currentStage == null) yield return new WaitForSeconds(0.1f);

        // A defeated boss is not fought again; the flag is cleared here, so later StartBossBattle
        // calls can start a battle.
        if (BossModel.instance.GetBossInfo(battleBossID).bossState == BossState.Defeated)
        {
            Debug.LogError("Boss " + battleBossID.ToString() + " already defeated");
            isDoingBattleSequence = false;
            yield break;
        }

        isDoingBattleSequence = true;

        //***Set Up Boss Properties Depend On Map ID and Boss ID***
        float battleTime = ServerVarsModel.battleTime;
        // HP grows linearly with the last map and is capped afterward; for example, base 1000,
        // increment 200 and map 3 give 1600, and maps at or below 0 add nothing. The JasonGameshop
        // halving is applied after the cap.
        int lastMapID = (int)MapController.instance.GetLastMap();
        float extraHP = lastMapID <= 0 ? 0 : lastMapID * ServerVarsModel.bossBattleHPIncrements;
        float bossHP = ServerVarsModel.bossBattleHP + extraHP;
        if (bossHP > ServerVarsModel.bossMaxCapHP) bossHP = ServerVarsModel.bossMaxCapHP;
        if (battleBossID == BossID.JasonGameshop)
        {
            bossHP *= 0.5f;
        }

        
        // Making BossBattle the default state means the action machine falls back to it after
        // other states; EndBossBattle restores the normal default.
        if (bossToBattle.bossActionMachine != null)
        {
            bossToBattle.bossActionMachine.ChangeDefaultActionState(BossActionStateID.BossBattle);
        }
        bossToBattle.SetHPFromBossBattleController(bossHP, this);


        //-Add Battle HUD
        if (bossBattleHUD == null)
        {
            // The HUD is placed at the top-left anchor and parented to it while keeping its world
            // position.
            GameObject hudNodeGO = GameObject.Instantiate(Resources.Load("Prefabs/HUD/BossBattleHUD") as GameObject, HUD.instance.topLeftGO.transform.position, Quaternion.identity) as GameObject;
            hudNodeGO.transform.SetParent(HUD.instance.topLeftGO.transform, true);
            bossBattleHUD = hudNodeGO.GetComponent<BossBattleHUD>();
        }

        //-BossBattleRedBorder
        if (bossBattleRedBorder == null)
        {
            bossBattleRedBorder = GameObject.Instantiate(Resources.Load("Prefabs/BossBattleRedBorder") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
            // On iPad the border is stretched vertically and moved down. Elsewhere its width is
            // scaled by the camera aspect relative to 16:9: 16:9 gives 1.0, and 4:3 gives 1.333 /
            // 1.778 = 0.75.
            if (GameModel.IsIPad())
            {
                bossBattleRedBorder.transform.localScale = new Vector3(1.0f, 1.2f, 1.0f);
                bossBattleRedBorder.transform.position = Vector3.down * 0.65f;
            }
            else
            {
                bossBattleRedBorder.transform.localScale = new Vector3(HUD.instance.hudCamera.aspect / 1.7777778f, 1.0f, 1.0f);
            }
        }

        //-Setup Battle HUD
        bossBattleHUD.InitializeBattleHUD(LocalizationModel.instance.GetLocalizedString(BossModel.instance.GetBossInfo(battleBossID).bossName), bossHP, battleTime);
        AudioController.instance.PlaySound(SoundEnum.BossBattleStart);

        //-First win on this stage ends with a finisher
        if (StageModel.instance.GetStageInfo(StageController.instance.currentStage.stageID).unlockedFeatures == 2)
        {
            bossToBattle.SetNextKillIsFinisher(true);
        }

        // The battle loop runs as its own coroutine, and this one ends here.
        StartCoroutine(DoBossBattle(bossToBattle, battleBossID, battleTime, bossHP));
    }

    void UpdateBorderColor(float f)
    {
    }

    public void SetLastRecordedHP(float hp)
    {
        lastRecordedHP = hp;
    }

    /// <summary>
    /// Runs once per frame until the timer ends, HP reaches zero or the game state changes. While
    /// it runs it keeps lastRecordedHP current and, in windows of defenceTestTime seconds, compares
    /// damage taken against thresholdHPPerSecond.
    /// </summary>
    IEnumerator DoBossBattle(BossScript bossToBattle, BossID battleBossID, float battleTime, float bossHP)
    {
        float battleTimer = battleTime;

        float sampleTime = defenceTestTime;
        float threshold = thresholdHPPerSecond;
        float sampleTimer = 0;
        // HP at the start of the current sampling window.
        float sampledDamageStart = bossToBattle.currentHP;

        lastRecordedHP = bossToBattle.currentHP;

        //-Update HUD while battle is going on
        while (battleTimer > 0 && GameController.instance.currentGameState == GameState.InGame)
        {
            yield return null;
            // If the boss object was destroyed, the local boss is fetched and given back the last
            // recorded HP. With no boss at all, the battle is cleaned up with no failed panel and
            // no reward.
            if (bossToBattle == null)
            {
                Debug.Log("Boss has been set null, get new boss");
                bossToBattle = BossController.instance.GetLocalBoss();
                if (bossToBattle == null)
                {
                    CleanUpBossBattle();
                    yield break;
                }
                else
                {
                    bossToBattle.SetHP(lastRecordedHP);
                }
            }
            else
            {
                lastRecordedHP = bossToBattle.currentHP;

                // Sampling runs only while the boss is not already defending or running around. In
                // those states the window restarts, so damage taken during them is not counted.
                if (bossToBattle.bossActionMachine == null || (bossToBattle.bossActionMachine.CurrentStateID != BossActionStateID.BossDefend &&
                    bossToBattle.bossActionMachine.CurrentStateID != BossActionStateID.RunAroundScreen))
                {
                    //DAMAGE DEFENCE CHECK
                    sampleTimer += Time.deltaTime;
                    if (sampleTimer >= sampleTime)
                    {
                        float overallDamage = sampledDamageStart - bossToBattle.currentHP;
                        // For example, over a 10 s window HP falling from 500 to 400 gives 100 /
                        // 10 = 10, which is above 7. The boss then picks defend or run-around with
                        // even odds, but only if it has an action machine.
                        float hpRate = overallDamage / sampleTimer;

                        Debug.Log("HP rate is: " + hpRate + " vs threshold: " + threshold);
                        if (hpRate > threshold && bossToBattle.bossActionMachine != null)
                        {
                            if (UnityEngine.Random.value < 0.5f)
                            {
                                bossToBattle.bossActionMachine.PlayState(BossActionStateID.BossDefend);
                            }
                            else
                            {
                                bossToBattle.bossActionMachine.PlayState(BossActionStateID.RunAroundScreen);
                            }
                        }

                        // Each window starts again from the current HP, whether or not it
                        // triggered a state.
                        sampleTimer = 0;
                        sampledDamageStart = bossToBattle.currentHP;
                    }
                }
                else
                {
                    sampleTimer = 0;
                    sampledDamageStart = bossToBattle.currentHP;
                }

                // Breaking before the timer decrements leaves battleTimer positive, so the
                // zero-time HUD update below is skipped on a kill.
                if (bossToBattle.currentHP <= 0)
                {
                    break;
                }

                // The timer only counts down on frames where a boss exists.
                battleTimer -= Time.deltaTime;
                bossBattleHUD.UpdateBossBattleUI(bossToBattle.currentHP, battleTimer);
            }
        }

        // After a timeout the HUD shows 0 rather than a slightly negative time. If the loop ended
        // because the game state changed, the HUD is not updated here.
        if (battleTimer < 0)
        {
            bossBattleHUD.UpdateBossBattleUI(bossToBattle.currentHP, 0);
        }

        // HP above zero counts as failure, whether the loop ended on timeout or on leaving InGame.
        EndBossBattle(bossToBattle, battleBossID, bossToBattle.currentHP > 0);
    }

    /// <summary>
    /// Puts the boss back on its normal default state, then branches to the failed panel, a quiet
    /// cleanup, a finisher, or the reward.
    /// </summary>
    void EndBossBattle(BossScript battledBoss, BossID battledBossID, bool failed)
    {
        if (battledBoss.bossActionMachine != null)
        {
            battledBoss.bossActionMachine.ResetDefaultActionState();
        }

        if (failed)
        {
            failedBossScript = battledBoss;
            failedBossID = battledBossID;

            // The panel is shown only while still in game; otherwise the battle is cleaned up
            // without asking.
            if (GameController.instance.currentGameState == GameState.InGame)
            {
                PanelModel.instance.CreateBossBattleFailedPanel(RetryBossBattle, CancelBossBattle);
            }
            else
            {
                CleanUpBossBattle();
            }
        }
        else
        {
            //If first time winning
            if (StageModel.instance.GetStageInfo(StageController.instance.currentStage.stageID).unlockedFeatures == 2)
            {
                StartCoroutine(PerformFirstTimeFinisher(battledBoss, battledBossID));
            }
            else
            {
                RewardBossBattle(battledBossID);
                CleanUpBossBattle(true);
            }
        }
    }

    IEnumerator PerformFirstTimeFinisher(BossScript battledBoss, BossID battledBossID)
    {
        // The HUD is removed before the finisher plays; the later CleanUpBossBattle then finds
        // nothing to destroy.
        if (bossBattleHUD != null) Destroy(bossBattleHUD.gameObject);

        FinisherController.instance.PerformFinisherSequence(battledBoss, false);

        // Waits frame by frame until the finisher controller clears its flag.
        while (FinisherController.instance.isDoingFinisherSequence)
        {
            yield return null;
        }

        RewardBossBattle(battledBossID);
        CleanUpBossBattle(true);
    }

    void RetryBossBattle(PanelScript iPanelScript)
    {
        // Must be cleared first, or StartBossBattle ignores the restart.
        isDoingBattleSequence = false;

        // Resetting a Defeated state keeps StartBossBattleEnum from aborting the retry.
        if (BossModel.instance.GetBossInfo(failedBossID).bossState == BossState.Defeated)
        {
            BossModel.instance.GetBossInfo(failedBossID).SetBossStateUndefeated();
        }

        StartBossBattle(failedBossScript, failedBossID);

        // Clearing afterward is enough, because the arguments were already passed into the new
        // coroutine.
        failedBossScript = null;
        failedBossID = BossID.None;
    }

    void CancelBossBattle(PanelScript iPanelScript)
    {
        CleanUpBossBattle();
        // Cleans up without fading the border, then returns to the last map.
        MapController.instance.LoadLastMap(false);
    }

    /// <summary>
    /// Counts a trophy, marks the boss defeated and drops each of its three rewards. A weapon part
    /// drops as a gotcha ball; any other reward type drops as currency.
    /// </summary>
    void RewardBossBattle(BossID defeatedBoss)
    {
        PlayerModel.instance.AddBossTrophy();

        StageController.instance.DropBossTrophy(Vector2.zero);

        BossInfo defeatedBossInfo = BossModel.instance.GetBossInfo(defeatedBoss);
        defeatedBossInfo.SetBossStateDefeated();

        //-give player boss reward
        if (defeatedBossInfo.rewardType1 == BossRewardType.WeaponPart)
        {
            DropRewardWeaponPart(defeatedBossInfo.rewardID1);
        }
        else
        {
            DropRewardCurrency(defeatedBossInfo.rewardType1, defeatedBossInfo.rewardCount1);
        }

        if (defeatedBossInfo.rewardType2 == BossRewardType.WeaponPart)
        {
            DropRewardWeaponPart(defeatedBossInfo.rewardID2);
        }
        else
        {
            DropRewardCurrency(defeatedBossInfo.rewardType2, defeatedBossInfo.rewardCount2);
        }

        if (defeatedBossInfo.rewardType3 == BossRewardType.WeaponPart)
        {
            DropRewardWeaponPart(defeatedBossInfo.rewardID3);
        }
        else
        {
            DropRewardCurrency(defeatedBossInfo.rewardType3, defeatedBossInfo.rewardCount3);
        }

        GameObject bossBannerGO = Instantiate(Resources.Load("LWFSprites/Gui/BossBattleBanner/BossBattleBanner"), new Vector3(0, 99, -22), Quaternion.identity) as GameObject;
        BossBattleBannerScript bbbs = bossBannerGO.GetComponent<BossBattleBannerScript>();
        bbbs.congratulationsText.text = LocalizationModel.instance.GetLocalizedString("CONGRATULATIONS");

        AudioController.instance.PlaySound(SoundEnum.BossBattleWon);

        // The stage is marked defeated only after the banner object has been destroyed.
        StartCoroutine(WaitAndUnlockStageFeature(bbbs, defeatedBoss));

        //Intentionally offset stageID index to show the current stage.
        int tempStageID0 = (int)StageController.instance.currentStage.stageID;
        // For example, stage 34 becomes 4, while IDs up to 30 stay as they are.
        if (tempStageID0 > 30) tempStageID0 -= 30;

        var p = StageModel.instance.GetStageInfo((StageID)(tempStageID0));
        var iFeature = p.unlockedFeatures;
        string rewardText = " - " + LocalizationModel.instance.GetLocalizedString("UNLOCKED") + " - ";
        // unlockedFeatures is read before the deferred DefeatBattleBoss runs, so the value plus
        // one is the feature about to unlock. From 2 it becomes 3 and shows the finisher line; 0
        // or 1 use the STAGE_n_FEATURE_k key; above 3 no text is shown.
        iFeature++;

        if (iFeature == 3)
        {
            rewardText += "\n" + LocalizationModel.instance.GetLocalizedString("STAGE") + " " + (tempStageID0) + " " + LocalizationModel.instance.GetLocalizedString("FINISHER");
        }
        else if (iFeature > 3)
        {
            rewardText = string.Empty;
        }
        else
        {
            rewardText += "\n" + LocalizationModel.instance.GetLocalizedString("STAGE_" + (tempStageID0) + "_FEATURE_" + iFeature);
        }

        bbbs.rewardText = rewardText;

        //test if player needs to be notified about a new map to unlock
        MapInfo mi = MapModel.instance.GetMapInfo(MapController.instance.GetLastMap());

        // A custom boss is added when the trophies meet the last map's requirement and unlocked
        // maps minus one exceeds the custom boss count; for example, 4 unlocked maps and 2 custom
        // bosses gives 3 > 2.
        if ((int)PlayerModel.instance.bossTrophies >= mi.badgesRequired)
        {
            if (MapModel.instance.UnlockedMapsCount - 1 > BossModel.instance.GetCustomBossCount())
            {
                BossController.instance.AddNewCustomBoss();
            }
        }
    }

    IEnumerator WaitAndUnlockStageFeature(BossBattleBannerScript bbbs, BossID defeatedBoss)
    {
        // Unity reports a destroyed object as null, so this waits until the banner is gone.
        while (bbbs != null)
        {
            yield return null;
        }

        StageController.instance.DefeatBattleBoss(defeatedBoss);
    }

    void DropRewardWeaponPart(WeaponPartID weaponPartID)
    {
        BossScript activeBoss = BossController.instance.GetLocalBoss();
        Vector2 dropPosition = Vector2.zero;
        if (activeBoss != null)
        {
            // The part drops at the live boss's head, or at the origin if there is no boss.
            dropPosition = activeBoss.head.transform.position;
        }
        StageController.instance.DropGotchaBall(dropPosition, weaponPartID);
    }

    void DropRewardCurrency(BossRewardType type, int amount)
    {
        // Types other than coins, diamonds and hearts drop nothing.
        if (type == BossRewardType.Coins)
        {
            StageController.instance.DropCoins(amount, Vector2.zero);
        }
        else if (type == BossRewardType.Diamonds)
        {
            StageController.instance.DropDiamonds(amount, Vector2.zero, true);
        }
        else if (type == BossRewardType.Hearts)
        {
            StageController.instance.DropHearts(amount, Vector2.zero, true);
        }
    }

    void CleanUpBossBattle(bool fadeOutBorder = false)
    {
        // Clearing the guard here lets a new battle start immediately.
        isDoingBattleSequence = false;

        if (bossBattleHUD != null) Destroy(bossBattleHUD.gameObject);
        // A win fades the border out; a loss or cancel destroys it at once.
        if (fadeOutBorder)
        {
            StartCoroutine(FadeOutBorder(bossBattleRedBorder));
            bossBattleRedBorder = null;
        }
        else
        {
            Destroy(bossBattleRedBorder);
        }
    }

    private IEnumerator FadeOutBorder(GameObject borderGO)
    {
        if (borderGO == null || borderGO.GetComponentsInChildren<AutoSineFadeSprite>() == null)
        {
            yield break;
        }

        // The sine fade components are switched off so they do not overwrite alpha during the
        // fade.
        foreach (AutoSineFadeSprite comp in borderGO.GetComponentsInChildren<AutoSineFadeSprite>())
        {
            comp.enabled = false;
        }

        // A linear fade over 0.75 s from each sprite's starting alpha; for example, at timer 0.375
        // each alpha is half its start value.
        float time = 0.75f;
        float timer = time;

        tk2dSprite[] sprites = borderGO.GetComponentsInChildren<tk2dSprite>();
        float[] startA = new float[sprites.Length];
        for (int q = 0; q < sprites.Length; q++)
        {
            startA[q] = sprites[q].color.a;
        }

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            for (int p = 0; p < sprites.Length; p++)
            {
                Color c = sprites[p].color;
                c.a = startA[p] * (timer / time);
                sprites[p].color = c;
            }

            yield return null;
        }

        GameObject.Destroy(borderGO);
    }

    #endregion

    #region testing methods

    public void TrophyCollectedTestNeedToNotify()
    {
        // Shows one alert for the first map whose badge requirement exactly equals the current
        // trophy count, then stops.
        foreach (MapID mapID in System.Enum.GetValues(typeof(MapID)))
        {
            MapInfo mapInfo = MapModel.instance.GetMapInfo(mapID);
            if (mapInfo != null)
            {
                if (mapInfo.badgesRequired == (int)PlayerModel.instance.bossTrophies)
                {
                    string str = LocalizationModel.instance.GetLocalizedString("Notification_NewMapAvailable") + " " + ((int)mapID).ToString();
                    PanelModel.instance.CreateAlertPanel(str, AlertPanelSize.Normal);
                    break;
                }
            }
        }
    }

    #endregion

    public void DisplayBossHud(bool isDisplayed)
    {
        // Does nothing when no HUD exists.
        if (bossBattleHUD != null)
            bossBattleHUD.DisplayBar(isDisplayed);
    }
}
