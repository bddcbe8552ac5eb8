/*
 * Turns game events into progress on the three active objective slots held by ObjectiveModel, and
 * handles collecting or paying to skip an objective. Start subscribes handlers to BossController
 * and GameController delegates. Each handler calls one of four Try helpers, which match slots by
 * objective ID or by category. Event handlers such as kills, wake-ups, gold and spins add to
 * progress. Count handlers such as weapon upgrades, level, customizations and maps set progress to
 * a total read from another model. Collecting or skipping swaps the slot for the next objective
 * from the model and then reruns the count checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveController : Singleton<ObjectiveController>
{
    /// <summary>
    /// Cached in Start; ObjectiveModel owns the three slots, and this class reads and reassigns
    /// them through it.
    /// </summary>
    private ObjectiveModel objMod;

    private void Start()
    {
        objMod = Singleton<ObjectiveModel>.instance;

        //Add to various controllers
        Singleton<BossController>.instance.bossDeathDelegate += new BossController.BossDeathDelegate(AddToKillObjectives);
        Singleton<BossController>.instance.bossWokeUpDelegate += new BossController.BossWokeUpDelegate(AddToWakeUpObjectives);
        Singleton<GameController>.instance.GoldUpdatedDelegate += new Action<int, int>(AddToGoldObjectives);
        Singleton<GameController>.instance.RoomStateUpdatedDelegate += new Action<RoomState>(AddToMultiplayer);
        Singleton<GameController>.instance.WeaponLevelChangedDelegate += new Action<WeaponID, WeaponLevel>(AddToWeaponUpgrade);
        Singleton<GameController>.instance.XPUpdatedDelegate += new Action<int, int, int, bool>(AddToLevelObjectives);
        Singleton<GameController>.instance.UnlockedCustomizationDelegate += new Action<BossCustomizationCategory, int>(AddToBossCustomizationObjectives);
        Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate += new Action<WeaponCustomizationCategory, WeaponCustomizationID>(AddToWeaponCustomizationObjectives);
        Singleton<GameController>.instance.GameStateUpdatedDelegate += new Action<GameState>(AddToMapObjectives);

        // Uses Unity's name-based Invoke with a three second delay, so the count objectives are
        // reconciled with current totals after start-up. Renaming CheckForCompleteObjectives would
        // stop this call from finding the method.
        Invoke("CheckForCompleteObjectives", 3);
    }

    /// <summary>
    /// Detaches the same nine handlers subscribed in Start, so the singletons stop calling into
    /// this object.
    /// </summary>
    private void Destroy()
    {
        Singleton<BossController>.instance.bossDeathDelegate -= new BossController.BossDeathDelegate(AddToKillObjectives);
        Singleton<BossController>.instance.bossWokeUpDelegate -= new BossController.BossWokeUpDelegate(AddToWakeUpObjectives);
        Singleton<GameController>.instance.GoldUpdatedDelegate -= new Action<int, int>(AddToGoldObjectives);
        Singleton<GameController>.instance.RoomStateUpdatedDelegate -= new Action<RoomState>(AddToMultiplayer);
        Singleton<GameController>.instance.WeaponLevelChangedDelegate -= new Action<WeaponID, WeaponLevel>(AddToWeaponUpgrade);
        Singleton<GameController>.instance.XPUpdatedDelegate -= new Action<int, int, int, bool>(AddToLevelObjectives);
        Singleton<GameController>.instance.UnlockedCustomizationDelegate -= new Action<BossCustomizationCategory, int>(AddToBossCustomizationObjectives);
        Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate -= new Action<WeaponCustomizationCategory, WeaponCustomizationID>(AddToWeaponCustomizationObjectives);
        Singleton<GameController>.instance.GameStateUpdatedDelegate -= new Action<GameState>(AddToMapObjectives);
    }

    /// <summary>
    /// Spends skipDiamond diamonds to discard an active objective. Returns false, with no charge,
    /// when the diamond check fails. The diamonds are deducted and the purchase logged before the
    /// slot is refilled.
    /// </summary>
    public bool PayToSkipObjective(ObjectiveInfo iInfo)
    {
        // Slots are compared by reference, so only the exact instance held in a slot passes; a
        // copy with the same ID is rejected.
        if (iInfo == objMod.objectiveA || iInfo == objMod.objectiveB || iInfo == objMod.objectiveC)
        {
            if (Singleton<PlayerModel>.instance.HaveEnoughDiamond(iInfo.skipDiamond, true,
                PurchaseType.SkipObjective, iInfo.objectiveID + string.Empty))
            {
                Singleton<PlayerModel>.instance.AddDiamond(-iInfo.skipDiamond);
                Singleton<AnalyticsModel>.instance.LogPurchaseItem(PurchaseType.SkipObjective + "." + iInfo.objectiveID,
                    ResourceType.Diamond, iInfo.skipDiamond, 1);
                ReplaceCurrentObjective(iInfo);
                return true;
            }
            return false;
        }

        Debug.LogError("You are trying to skip an inactive Objective ");
        return false;
    }

    /// <summary>
    /// Grants each positive reward of the given active objective to the player, then draws its
    /// replacement. Rewards already scaled by UpdateLoopInfo are paid at the scaled amounts.
    /// </summary>
    public bool CollectObjective(ObjectiveInfo iInfo)
    {
        if (iInfo == objMod.objectiveA || iInfo == objMod.objectiveB || iInfo == objMod.objectiveC)
        {
            PlayerModel pm = Singleton<PlayerModel>.instance;
            if (iInfo.rewardCoin > 0)
                pm.AddGold(iInfo.rewardCoin);
            if (iInfo.rewardDiamond > 0)
                pm.AddDiamond(iInfo.rewardDiamond);
            if (iInfo.rewardHeart > 0)
                pm.AddHeart(iInfo.rewardHeart);
            if (iInfo.rewardXP > 0)
                pm.AddXP(iInfo.rewardXP);

            ReplaceCurrentObjective(iInfo);
            return true;
        }

        Debug.LogError("You are trying to collect an inactive Objective ");
        return false;
    }

    /// <summary>
    /// Sets progress on every slot whose ID matches, so duplicate IDs across slots move together.
    /// Returns true when at least one slot matched, even if its value stayed the same. Below the
    /// unlock level nothing is touched and false is returned.
    /// </summary>
    public bool TryAndSetProgress(ObjectiveID iObjectiveID, int iProgress)
    {
        if (Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_OBJECTIVES)
            return false;

        bool changed = false;
        if (iObjectiveID == objMod.objectiveA.objectiveID)
        {
            objMod.objectiveA.SetProgress(iProgress);
            changed = true;
        }
        if (iObjectiveID == objMod.objectiveB.objectiveID)
        {
            objMod.objectiveB.SetProgress(iProgress);
            changed = true;
        }
        if (iObjectiveID == objMod.objectiveC.objectiveID)
        {
            objMod.objectiveC.SetProgress(iProgress);
            changed = true;
        }
        return changed;
    }

    /// <summary>
    /// Same matching as TryAndSetProgress, but adds iProgress instead; completion is detected
    /// inside AddProgress, which clamps to totalProgress.
    /// </summary>
    public bool TryAndAddProgress(ObjectiveID iObjectiveID, int iProgress = 1)
    {
        if (Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_OBJECTIVES)
            return false;

        bool changed = false;
        if (iObjectiveID == objMod.objectiveA.objectiveID)
        {
            objMod.objectiveA.AddProgress(iProgress);
            changed = true;
        }
        if (iObjectiveID == objMod.objectiveB.objectiveID)
        {
            objMod.objectiveB.AddProgress(iProgress);
            changed = true;
        }
        if (iObjectiveID == objMod.objectiveC.objectiveID)
        {
            objMod.objectiveC.AddProgress(iProgress);
            changed = true;
        }
        return changed;
    }

    /// <summary>
    /// Category-based setter used for count objectives: every slot of iCategory gets the same
    /// absolute value, e.g. three maps unlocked sets each Map slot to 3.
    /// </summary>
    public bool TryAndSetGroupProgress(ObjectiveCategory iCategory, int iProgress)
    {
        if (Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_OBJECTIVES)
            return false;

        bool changed = false;
        //Try is here to protect from crashes to objective of different categories and disables of objectives
        try
        {
            if (iCategory == objMod.objectiveA.objectiveCategory)
            {
                objMod.objectiveA.SetProgress(iProgress);
                changed = true;
            }
            if (iCategory == objMod.objectiveB.objectiveCategory)
            {
                objMod.objectiveB.SetProgress(iProgress);
                changed = true;
            }
            if (iCategory == objMod.objectiveC.objectiveCategory)
            {
                objMod.objectiveC.SetProgress(iProgress);
                changed = true;
            }
        }
        //Catch here so we don't break game when objectives are disabled
        catch
        {
            // An exception from any slot is logged and swallowed here; changed keeps whatever
            // slots were updated before the throw.
            Debug.LogError("Bad code, devon add try to not break game");
        }
        return changed;
    }

    /// <summary>
    /// Adds to every slot of iCategory; used for event counters such as gold earned, where
    /// iProgress is the amount gained.
    /// </summary>
    public bool TryAndAddGroupProgress(ObjectiveCategory iCategory, int iProgress = 1)
    {
        if (Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_OBJECTIVES)
            return false;

        bool changed = false;
        //Try is here to protect from crashes to objective of different categories and disables of objectives
        try
        {
            if (iCategory == objMod.objectiveA.objectiveCategory)
            {
                objMod.objectiveA.AddProgress(iProgress);
                changed = true;
            }
            if (iCategory == objMod.objectiveB.objectiveCategory)
            {
                objMod.objectiveB.AddProgress(iProgress);
                changed = true;
            }
            if (iCategory == objMod.objectiveC.objectiveCategory)
            {
                objMod.objectiveC.AddProgress(iProgress);
                changed = true;
            }
        }
        //Catch here so we don't break game when objectives are disabled
        catch
        {
            Debug.LogError("Bad code, devon add try to not break game");
        }
        return changed;
    }

    /// <summary>
    /// Finds the slot holding this exact instance and overwrites it. GetNextObjectiveInfo runs
    /// while the old objective is still in its slot, so the furthest menu index it computes
    /// includes the one being replaced. newestObjective records the refilled slot as 1, 2 or 3. An
    /// instance found in no slot changes nothing but still triggers the re-check.
    /// </summary>
    private void ReplaceCurrentObjective(ObjectiveInfo toBeReplaced)
    {
        if (toBeReplaced == objMod.objectiveA)
        {
            objMod.objectiveA = objMod.GetNextObjectiveInfo();
            objMod.newestObjective = 1;
        }
        else if (toBeReplaced == objMod.objectiveB)
        {
            objMod.objectiveB = objMod.GetNextObjectiveInfo();
            objMod.newestObjective = 2;
        }
        else if (toBeReplaced == objMod.objectiveC)
        {
            objMod.objectiveC = objMod.GetNextObjectiveInfo();
            objMod.newestObjective = 3;
        }

        // Re-evaluates count objectives so a newly drawn Level or Map objective the player already
        // meets completes immediately.
        CheckForCompleteObjectives();
    }

    /// <summary>
    /// Handles a boss kill: every BossKill slot gets one point, then each slot is checked for
    /// weapon-specific kills. toStore tracks whether any Try call reported a match, so the
    /// objective panel is refreshed once at the end rather than once per slot.
    /// </summary>
    public void AddToKillObjectives(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
    {
        bool toStore = false; //If this kill changed any objective
        if (TryAndAddGroupProgress(ObjectiveCategory.BossKill, 1))
            toStore = true;

        ObjectiveInfo[] currentObjectives = objMod.GetCurrentObjective();
        List <ObjectiveID> addedID = new List<ObjectiveID>(); //To prevent repeat Progress Adding, ie multiple , e.g.2, weapons of the same type
        //Another exception for 'WeaponKill'
        for (int i = 0; i < 3; i++)
        {
            if (currentObjectives[i] == null)
                continue;
            bool finished = false;
            // WeaponKill needs the exact weapon. Its ID is remembered because TryAndAddProgress
            // already updates every slot with that ID, so a second slot with the same ID would
            // otherwise get a second point.
            if (!addedID.Contains(currentObjectives[i].objectiveID) && currentObjectives[i].objectiveCategory == ObjectiveCategory.WeaponKill)
            {
                if (currentObjectives[i].weapon == iWeaponID)
                {
                    finished = TryAndAddProgress(currentObjectives[i].objectiveID, 1);
                    addedID.Add(currentObjectives[i].objectiveID);
                }
            }
            else if (!addedID.Contains(currentObjectives[i].objectiveID) && (currentObjectives[i].objectiveCategory == ObjectiveCategory.WeaponCategoryKill))
            {
                // WeaponCategoryKill compares the category of the killing weapon with the category
                // of the objective's configured weapon, so any weapon sharing that category
                // counts.
                WeaponCategory killCategory = Singleton<WeaponModel>.instance.GetWeaponInfo(iWeaponID).weaponCategory;
                WeaponCategory objCategory = Singleton<WeaponModel>.instance.GetWeaponInfo(currentObjectives[i].weapon).weaponCategory;

                if (killCategory == objCategory)
                {
                    finished = TryAndAddProgress(currentObjectives[i].objectiveID, 1);
                }

            }
            // Once true, toStore stays true; a later slot with no match cannot reset it.
            if (!toStore)
                toStore = finished;
        }

        //Refresh the panel once after all progress is given
        if (toStore)
            if (Singleton<GameController>.instance.UpdateObjectivePanel != null)
                Singleton<GameController>.instance.UpdateObjectivePanel();
    }

    public void AddToWakeUpObjectives(string iOwnerID, bool isRespawn)
    {
        // Only respawn wake-ups count toward BossWakeUp.
        if (isRespawn)
            TryAndAddGroupProgress(ObjectiveCategory.BossWakeUp, 1);
    }

    public void AddToGoldObjectives(int iGold, int iAdded)
    {
        // Spending and zero changes are ignored; earning 50 gold adds 50 to each Money slot.
        if (iAdded > 0)
        {
            TryAndAddGroupProgress(ObjectiveCategory.Money, iAdded);
        }
    }

    public void AddToBirdSpins(bool iFirstSpin)
    {
        // A non-first spin counts for both BirdSecondSpin and BirdSpin; the first spin counts only
        // for BirdSpin.
        if (!iFirstSpin)
            TryAndAddGroupProgress(ObjectiveCategory.BirdSecondSpin, 1);
        TryAndAddGroupProgress(ObjectiveCategory.BirdSpin, 1);
    }

    public void AddToMultiplayer(RoomState iRoomState)
    {
    }

    //Since this is status change, we could check all the int with progress total objective, rather than listening for status increment
    //This will make sure we are not to early to query. (Ex; We may earn coin on kill, and kill will add progress to coin, but the coin is not really earned yet.. so.. racing condition xD)
    public void CheckForCompleteObjectives()
    {
        // The arguments are placeholders, because these handlers read current totals from their
        // models. Two handlers do use their arguments: the level handler uses the level passed
        // here, and the map handler acts only when given GameState.Map.
        AddToWeaponUpgrade(WeaponID.None, WeaponLevel.Unlocked);
        AddToLevelObjectives((int)Singleton<PlayerModel>.instance.level, 0, 0, false);
        AddToBossCustomizationObjectives(BossCustomizationCategory.Skin, 0);
        AddToWeaponCustomizationObjectives(WeaponCustomizationCategory.Category0, WeaponCustomizationID.None);
        AddToMapObjectives(GameState.Map);
    }

    /// <summary>
    /// Ignores its arguments and sets WeaponUpgrade progress to the total upgrade count, so
    /// repeated calls give the same result.
    /// </summary>
    public void AddToWeaponUpgrade(WeaponID weaponID, WeaponLevel weaponLevel)
    {
        int weaponUpgraded = Singleton<WeaponModel>.instance.GetUpgradedCount();
        TryAndSetGroupProgress(ObjectiveCategory.WeaponUpgrade, weaponUpgraded);
    }

    public void AddToLevelObjectives(int iLevel, int iAddedXp, int iLevelUpXp, bool iHasLeveled)
    {
        // Only iLevel is used; the XP and level-up arguments are ignored, so progress equals the
        // level passed in.
        TryAndSetGroupProgress(ObjectiveCategory.Level, (int)iLevel);
    }

    public void AddToBossCustomizationObjectives(BossCustomizationCategory iCategory, int iCustomizationId)
    {
        // Arguments unused; progress becomes the total number of unlocked boss customizations.
        int unlockCount = Singleton<BossCustomizationModel>.instance.GetTotalUnlockedCustomization();
        TryAndSetGroupProgress(ObjectiveCategory.BossCustomization, unlockCount);
    }

    public void AddToWeaponCustomizationObjectives(WeaponCustomizationCategory iCategory, WeaponCustomizationID iId)
    {
        // Arguments unused; progress becomes the total number of unlocked weapon customizations.
        int unlockCount = Singleton<WeaponCustomizationModel>.instance.GetTotalUnlocked();
        TryAndSetGroupProgress(ObjectiveCategory.WeaponCustomization, unlockCount);
    }

    public void AddToMapObjectives(GameState iState)
    {
        // The map count is read only when the state changes to Map, or when
        // CheckForCompleteObjectives passes Map.
        if (iState == GameState.Map)
        {
            int unlockedMaps = Singleton<MapModel>.instance.UnlockedMapsCount;

            TryAndSetGroupProgress(ObjectiveCategory.Map, unlockedMaps);
        }
    }

}
