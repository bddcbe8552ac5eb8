/*
 * Keeps the player's weapon state: which weapons are locked, unlocked or upgraded, the weapon
 * parts they own, their weapon customizations and weapons being assembled on a timer. Static
 * weapon and part data are read once from the "WeaponInfo" and "WeaponPartInfo" info docs, while
 * levels, parts, customizations, timers and counters come from and go back to the save dictionary.
 * Buying, upgrading and assembling take gold or diamonds from PlayerModel, change the stored level
 * and then notify listeners through delegates. Part counts feed a needed-parts table, which is
 * turned into a cumulative weighted table for random part drops, so parts still needed for locked
 * weapons drop more often.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Singleton that also implements ISavable. Awake reads ownedWeaponParts and weaponAssemblyTimers
/// to build the drop table, so LoadSaveDict must have filled them before Awake runs.
/// </summary>
public class WeaponModel : Singleton<WeaponModel>, ISavable
{
    // weapon information
    private Dictionary<WeaponID, WeaponInfo> allWeaponInfo;
    /// <summary>
    /// One list per WeaponCategory, each holding weapon IDs in info doc row order. Every category
    /// gets a list, even an empty one.
    /// </summary>
    public Dictionary<WeaponCategory, List<WeaponID>> orderedWeaponListByCategory { get; private set; }

    // player weapon states
    private Dictionary<WeaponID, WeaponLevel> allWeaponLevels;

    // parts
    public Dictionary<WeaponPartID, WeaponPartInfo> allWeaponPartInfo { get; private set; }
    /// <summary>
    /// Persisted part counts, stored as ObscuredInt and converted to and from int when read and
    /// written.
    /// </summary>
    private Dictionary<WeaponPartID, ObscuredInt> ownedWeaponParts;

    // customization
    private Dictionary<WeaponID, WeaponCustomizationID> allWeaponCustomizations;
    /// <summary>
    /// Both counters are persisted. The save key for this one is spelled
    /// "totalWaponPartsCollected", and loading only finds the value under that exact spelling.
    /// </summary>
    public int totalWeaponPartsCollected = 0;
    public int totalAssembleWeaponCount = 0;

    // timers
    private Dictionary<WeaponID, DateTime> weaponAssemblyTimers;
    /// <summary>
    /// Weapons whose assembly finished and that have not yet been selected in game. The HUD uses
    /// this list to show its "new" icons.
    /// </summary>
    private List<WeaponID> newAssembledWeapons;

    // totals
    public int numWeapon { get; private set; }

    /// <summary>
    /// Count of weapons at any level other than Locked, so upgraded weapons count too.
    /// UpdateWeaponCount rebuilds it.
    /// </summary>
    public int numUnlockedWeapon { get; private set; }

    /// <summary>
    /// Categories with no unlocked weapons have no key here, and GetWeaponCategoryCount returns 0
    /// for them.
    /// </summary>
    private Dictionary<WeaponCategory, int> numUnlockedWeaponByCategory = new Dictionary<WeaponCategory, int>();

    // delegates
    public delegate void WeaponPartCountChangedDelegate(WeaponPartID iWeaponPartID, int iCount, int iOffset);
    /// <summary>
    /// This delegate is static, unlike the two below, so listeners stay attached to the type and
    /// not to a single instance.
    /// </summary>
    public static WeaponPartCountChangedDelegate weaponPartCountChangedDelegate;

    public delegate void WeaponCustomizationChangedDelegate (WeaponID iWeapon, WeaponCustomizationID iCustomization);
    public WeaponCustomizationChangedDelegate weaponCustomizationChangedDelegate;

    public delegate void GotNewWeaponDelegate(WeaponID iWeapon);
    public GotNewWeaponDelegate gotNewWeaponDelegate;

    // member variables
    private bool initialized = false;

    /// <summary>
    /// InitDropChanceArray must run after both info loaders, because it reads allWeaponInfo and
    /// allWeaponPartInfo.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        InitializeWeaponInfo();
        InitializeWeaponPartInfo();
        InitDropChanceArray();        
    }

    /// <summary>
    /// Start runs after Awake, so the new-icon list sent to the HUD here is the one from the save.
    /// </summary>
    void Start()
    {
        Singleton<HUD>.instance.UpdateWeaponPanelNewIcons(newAssembledWeapons);
    }

    /// <summary>
    /// Reads the weapon info doc once. The flag is set before any work begins, so the call inside
    /// UpdateWeaponCount, and the later call from LoadSaveDict, return at once and cannot parse the
    /// doc a second time.
    /// </summary>
    private void InitializeWeaponInfo()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;
        allWeaponInfo = new Dictionary<WeaponID, WeaponInfo>();
        orderedWeaponListByCategory = new Dictionary<WeaponCategory, List<WeaponID>>();

        foreach (WeaponCategory cat in Enum.GetValues(typeof(WeaponCategory)))
        {
            // Creating an empty list for every category lets the Add at the end of each row index
            // any category without checking for it first.
            orderedWeaponListByCategory[cat] = new List<WeaponID>();
        }

        // iterate through info doc
        InfoDoc doc = InfoDocs.GetInfoDoc("WeaponInfo");
        foreach (InfoDocRow row in doc)
        {
            // get the identifier and create an new WeaponInfo if necessary
            WeaponID id;
            // Each row goes through a series of parse steps. If any cell fails, that row is logged
            // and skipped whole, so a weapon with a bad cell never appears in allWeaponInfo or in
            // the category lists.
            if (!row.TryGetCell("WeaponID", out id))
            {
                Debug.LogError("WeaponID parsing failed at " + row.GetCell<string>("WeaponID"));
                continue;
            }

            WeaponCategory category;
            if (!row.TryGetCell("WeaponCategory", out category))
            {
                Debug.LogError("WeaponCategory parsing failed at " + id);
                continue;
            }

            int unlockCost;
            if (!row.TryGetCell("UnlockCost", out unlockCost))
            {
                Debug.LogError("UnlockCost parsing failed at " + id);
                continue;
            }

            int upgradeCost;
            if (!row.TryGetCell("UpgradeCost", out upgradeCost))
            {
                Debug.LogError("UnlockCost parsing failed at " + id);
                continue;
            }

            float assembleTime;
            if (!row.TryGetCell("AssembleTime", out assembleTime))
            {
                Debug.LogError("AssembleTime parsing failed at " + id);
                continue;
            }

            bool isRatedR;
            if(!row.TryGetCell("IsRatedR", out isRatedR))
            {
                Debug.LogError("IsRatedR parsing failed at " + id);
                continue;
            }

            bool isCustomizable;
            if (!row.TryGetCell("IsCustomizable", out isCustomizable))
            {
                Debug.LogError("IsCustomizable parsing failed at " + id);
                continue;
            }

            // Every weapon has exactly three part slots, read from the columns WeaponPart1..3 and
            // WeaponPart1Count..3Count.
            WeaponPart[] weaponParts = new WeaponPart[3];

            // parse weapon parts
            bool partFailed = false;
            for (int i = 1; i <= 3; i++)
            {
                WeaponPartID weaponPartID;
                if (!row.TryGetCell("WeaponPart" + i, out weaponPartID))
                {
                    Debug.LogError("WeaponPart" + i + " parsing failed at " + id);
                    partFailed = true;
                    // A continue here would only end the inner loop, so a flag is set and checked
                    // after the loop to skip the whole row.
                    break;
                }
                
                int weaponPartCount;
                if (!row.TryGetCell("WeaponPart" + i + "Count", out weaponPartCount))
                {
                    Debug.LogError("WeaponPart" + i + "Count parsing failed at " + id);
                    partFailed = true;
                    break;
                }

                weaponParts[i - 1] = new WeaponPart(weaponPartID, weaponPartCount);
            }

            if (partFailed)
            {
                continue;
            }

            WeaponInfo newInfo = new WeaponInfo(id, category, unlockCost, upgradeCost, assembleTime, isRatedR, isCustomizable, weaponParts);
            // Dictionary.Add throws on a duplicate key, so two rows with the same WeaponID stop
            // the parse.
            allWeaponInfo.Add(id, newInfo);
            orderedWeaponListByCategory[category].Add(id);
        }

        // numWeapon counts only rows that parsed. UpdateWeaponCount then uses allWeaponLevels and
        // leaves the counts unchanged if it is still null.
        numWeapon = allWeaponInfo.Count;
        UpdateWeaponCount();
    }

    /// <summary>
    /// Has no guard like the one on the weapon info loader, so it is meant to run once, from Awake.
    /// Rows are parsed and skipped on failure in the same way.
    /// </summary>
    private void InitializeWeaponPartInfo()
    {
        allWeaponPartInfo = new Dictionary<WeaponPartID, WeaponPartInfo>();

        InfoDoc doc = InfoDocs.GetInfoDoc("WeaponPartInfo");
        foreach (InfoDocRow row in doc)
        {
            // get the identifier and create a new WeaponPartInfo
            WeaponPartID id;
            if (!row.TryGetCell("WeaponPartID", out id))
            {
                Debug.LogError("WeaponPartID parsing failed at " + row.GetCell<string>("WeaponPartID"));
                continue;
            }

            int buyPrice;
            if (!row.TryGetCell("BuyDiamonds", out buyPrice))
            {
                Debug.LogError("buyDiamonds parsing failed at " + id);
                continue;
            }

            int sellPrice;
            if (!row.TryGetCell("SellCoins", out sellPrice))
            {
                Debug.LogError("sellCoins parsing failed at " + id);
                continue;
            }

            int count;
            if (!row.TryGetCell("Count", out count))
            {
                Debug.LogError("count parsing failed at " + id);
                continue;
            }

            WeaponPartInfo newInfo = new WeaponPartInfo(id, buyPrice, sellPrice, count);
            allWeaponPartInfo.Add(id, newInfo);
        }
    }
    
    /// <summary>
    /// Each key here must match the key used in LoadSaveDict. The collections are added as they
    /// are.
    /// </summary>
    public SaveDict GetSaveDict()
    {
        SaveDict saveDict = new SaveDict();
        saveDict.Add("allWeaponLevels", allWeaponLevels);
        saveDict.Add("ownedWeaponParts", ownedWeaponParts);
        saveDict.Add("allWeaponCustomizations", allWeaponCustomizations);
        saveDict.Add("weaponAssemblyTimers", weaponAssemblyTimers);
        saveDict.Add("newAssembledWeapons", newAssembledWeapons);

        saveDict.Add("totalWaponPartsCollected", totalWeaponPartsCollected);
        saveDict.Add("totalAssembleWeaponCount", totalAssembleWeaponCount);
        return saveDict;
    }

    public void LoadSaveDict(SaveDict saveDict)
    {
        // The counters and collections are replaced wholesale from the save.
        allWeaponLevels = saveDict.GetValueOrEmpty<Dictionary<WeaponID, WeaponLevel>>("allWeaponLevels");
        ownedWeaponParts = saveDict.GetValueOrEmpty<Dictionary<WeaponPartID, ObscuredInt>>("ownedWeaponParts");
        allWeaponCustomizations = saveDict.GetValueOrEmpty<Dictionary<WeaponID, WeaponCustomizationID>>("allWeaponCustomizations");
        weaponAssemblyTimers = saveDict.GetValueOrEmpty<Dictionary<WeaponID, DateTime>>("weaponAssemblyTimers");
        newAssembledWeapons = saveDict.GetValueOrEmpty<List<WeaponID>>("newAssembledWeapons");

        totalWeaponPartsCollected = saveDict.GetValueOrEmpty<int>("totalWaponPartsCollected");
        totalAssembleWeaponCount = saveDict.GetValueOrEmpty<int>("totalAssembleWeaponCount");

        // Does nothing if Awake has already parsed the doc. UpdateAssemblyTimers then finishes any
        // assembly whose end time passed while the game was closed, and schedules the next check.
        InitializeWeaponInfo();
        UpdateAssemblyTimers();
    }

    /// <summary>
    /// Recounts from scratch: it clears both counts, then walks every stored level. A weapon that
    /// has a level but no info still adds to the total, but not to any category.
    /// </summary>
    private void UpdateWeaponCount()
    {
        InitializeWeaponInfo(); // make sure that initialization has finished.
        if (allWeaponLevels == null)
        {
            Debug.LogError("RERER");
            return;
        }
        numUnlockedWeapon = 0;
        numUnlockedWeaponByCategory.Clear();
        foreach (KeyValuePair<WeaponID, WeaponLevel> pair in allWeaponLevels)
        {
            // Unlocked and Upgraded both count. For example, levels {A: Unlocked, B: Upgraded, C:
            // Locked} give numUnlockedWeapon = 2.
            if (pair.Value != WeaponLevel.Locked) // unlocked & upgraded
            {
                numUnlockedWeapon++;
                WeaponInfo info = this.GetWeaponInfo(pair.Key);
                if (info != null)
                {
                    if (numUnlockedWeaponByCategory.ContainsKey(info.weaponCategory))
                    {
                        numUnlockedWeaponByCategory[info.weaponCategory]++;
                    }
                    else
                    {
                        numUnlockedWeaponByCategory[info.weaponCategory] = 1;
                    }                    
                }
            }
        }
    }

    public int GetWeaponCategoryCount(WeaponCategory category)
    {
        if (numUnlockedWeaponByCategory.ContainsKey(category))
        {
            return numUnlockedWeaponByCategory[category];
        }
        return 0;        
    }

    /// <summary>
    /// Counts weapons at the Upgraded level only. This is the same count GetNumberOfUpgradedWeapons
    /// returns.
    /// </summary>
    public int GetUpgradedCount()
    {
        int num = 0;
        foreach (KeyValuePair<WeaponID, WeaponLevel> pair in allWeaponLevels)
        {
            if (pair.Value == WeaponLevel.Upgraded)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Returns null for an unknown weapon, and only logs that case in test mode, so callers must
    /// handle a null result.
    /// </summary>
    public WeaponInfo GetWeaponInfo(WeaponID weapon)
    {
        WeaponInfo info = null;
        if (!allWeaponInfo.TryGetValue(weapon, out info) && GameModel.isTestMode)
        {
            Debug.LogError("Weapon info not found: " + weapon);
        }
        return info;
    }

    /// <summary>
    /// Reading a level for a weapon with no entry writes Locked into allWeaponLevels. That entry is
    /// then saved, and it lets the direct indexer reads elsewhere find the key.
    /// </summary>
    public WeaponLevel GetWeaponLevel(WeaponID weapon)
    {
        WeaponLevel level;
        if (!allWeaponLevels.TryGetValue(weapon, out level))
        {
            level = allWeaponLevels[weapon] = WeaponLevel.Locked;
        }
        return level;
    }

    /// <summary>
    /// Succeeds only from Locked. If gold is short, it opens the funding panel and returns false
    /// without changing anything.
    /// </summary>
    public bool BuyWeapon(WeaponPanelItem iWeapon)
    {
        WeaponID weapon = iWeapon.weapon;

        if (GetWeaponLevel(weapon) != WeaponLevel.Locked)
        {
            if (GameModel.isTestMode)
            {
                Debug.LogError(weapon + " cannot be unlocked because it is not in Locked state.");
            }
            return false;
        }

        WeaponInfo info = allWeaponInfo[weapon];
        int unlockCost = info.unlockCost;

        if (Singleton<PlayerModel>.instance.HaveEnoughGold(unlockCost))
        {
            AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
            // Gold is taken before the level changes. UpdateWeaponCount runs before the delegates
            // fire, so listeners already see the new counts.
            Singleton<PlayerModel>.instance.AddGold(-unlockCost);

            allWeaponLevels[weapon] = WeaponLevel.Unlocked;

            UpdateWeaponCount();

            if (Singleton<GameController>.instance.WeaponLevelChangedDelegate != null)
            {
                Singleton<GameController>.instance.WeaponLevelChangedDelegate(weapon, WeaponLevel.Unlocked);
            }            

            if (gotNewWeaponDelegate != null)
            {
                gotNewWeaponDelegate(weapon);
            }

            Singleton<AnalyticsModel>.instance.LogPurchaseItem("Weapon." + weapon, ResourceType.Coin, unlockCost, 1);
            return true;
        }
        else
        {
            Singleton<PanelModel>.instance.CreateWeaponFundingPanel(iWeapon);
            return false;
        }
    }

    /// <summary>
    /// Unlocks the weapon without charging gold or checking its current level, and logs a purchase
    /// with a cost of 0. At the end, the panel item is re-initialized so it shows the new level.
    /// </summary>
    public void BoughtThoughPanel(WeaponPanelItem weapon)
    {
        if (weapon == null)
        {
            return;
        }

        allWeaponLevels[weapon.weapon] = WeaponLevel.Unlocked;

        UpdateWeaponCount();

        if (Singleton<GameController>.instance.WeaponLevelChangedDelegate != null)
        {
            Singleton<GameController>.instance.WeaponLevelChangedDelegate(weapon.weapon, WeaponLevel.Unlocked);
        }

        if (gotNewWeaponDelegate != null)
        {
            gotNewWeaponDelegate(weapon.weapon);
        }

        Singleton<AnalyticsModel>.instance.LogPurchaseItem("Bought Though Panel Weapon." + weapon.weapon, ResourceType.Coin, 0, 1);

        weapon.Initialize(weapon.weapon);
    }

    /// <summary>
    /// Moves an Unlocked weapon to Upgraded without charging anything. Since both levels count as
    /// unlocked, the counts are not recomputed.
    /// </summary>
    public void UpgradeThoughPanel(WeaponPanelItem weapon)
    {
        if (GetWeaponLevel(weapon.weapon) != WeaponLevel.Unlocked)
        {
            if (GameModel.isTestMode)
            {
                Debug.LogError(weapon.weapon + " cannot be upgraded because it is not in Unlocked state.");
            }
            return;
        }

        AudioController.instance.PlayUISound(SoundEnum.soundPurchase);

        allWeaponLevels[weapon.weapon] = WeaponLevel.Upgraded;
        
        if (Singleton<GameController>.instance.WeaponLevelChangedDelegate != null)
        {
            Singleton<GameController>.instance.WeaponLevelChangedDelegate(weapon.weapon, WeaponLevel.Upgraded);
        }

        weapon.Initialize(weapon.weapon);
    }

    /// <summary>
    /// Sets every weapon that has info to Unlocked, or to Locked when unlock is false. The
    /// level-changed delegate fires only when unlocking, and counts are rebuilt once after the
    /// loop.
    /// </summary>
    public void DO_NOT_USE_BuyAllWeapon(bool unlock = true)
    {
        foreach (WeaponInfo info in allWeaponInfo.Values)
        {
            WeaponID weapon = info.weaponID;
            Debug.LogError("weapon:" + weapon);
            allWeaponLevels[weapon] = unlock ? WeaponLevel.Unlocked : WeaponLevel.Locked;

            if (unlock && Singleton<GameController>.instance.WeaponLevelChangedDelegate != null)
            {
                Singleton<GameController>.instance.WeaponLevelChangedDelegate(weapon, WeaponLevel.Unlocked);
            }
        }

        UpdateWeaponCount();
    }

    /// <summary>
    /// Succeeds only from Unlocked. The current gold is compared with upgradeCost, and if it is
    /// short the upgrade funding panel opens and false is returned. Unlike BuyWeapon, this does not
    /// recount weapons, because moving from Unlocked to Upgraded leaves the unlocked count the
    /// same.
    /// </summary>
    public bool UpgradeWeapon(WeaponPanelItem weapon)
    {
        if (GetWeaponLevel(weapon.weapon) != WeaponLevel.Unlocked)
        {
            if (GameModel.isTestMode)
            {
                Debug.LogError(weapon.weapon + " cannot be upgraded because it is not in Unlocked state.");
            }
            return false;
        }

        WeaponInfo info = allWeaponInfo[weapon.weapon];
        int cost = info.upgradeCost;
        if ((int)Singleton<PlayerModel>.instance.gold < cost)
        {
            Singleton<PanelModel>.instance.CreateWeaponUpgradeFundingPanel(weapon);
            if (GameModel.isTestMode)
            {
                Debug.LogError("Not enough gold to upgrade " + weapon);
            }
            return false;
        }

        AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
        Singleton<PlayerModel>.instance.AddGold(-cost);

        allWeaponLevels[weapon.weapon] = WeaponLevel.Upgraded;

        if (Singleton<GameController>.instance.WeaponLevelChangedDelegate != null)
        {
            Singleton<GameController>.instance.WeaponLevelChangedDelegate(weapon.weapon, WeaponLevel.Upgraded);
        }
        return true;
    }

    public int GetNumberOfUpgradedWeapons()
    {
        return allWeaponLevels.Where(d => d.Value == WeaponLevel.Upgraded).Count();
    }

    /// <summary>
    /// Starts assembling a locked weapon that needs assembly. It returns the end time, or
    /// default(DateTime) when the weapon needs no assembly, is not Locked or is already assembling.
    /// The level check reads allWeaponLevels directly, so the weapon needs an entry there.
    /// </summary>
    public DateTime AssembleWeapon(WeaponID weapon, bool skipAssembleTime = false)
    {
        if (!allWeaponInfo[weapon].RequireAssembly)
        {
            Debug.LogError("Weapon does not require assembly: " + weapon);
            return new DateTime();
        }
        if (allWeaponLevels[weapon] != WeaponLevel.Locked)
        {
            Debug.LogError("Weapon is already unlocked: " + weapon);
            return new DateTime();
        }
        if (weaponAssemblyTimers.ContainsKey(weapon))
        {
            Debug.LogError("Weapon is already assembling: " + weapon);
            return new DateTime();
        }
        DateTime currentTime = GameController.instance.GetCurrentTimeUTC();
        // assembleTime is in minutes. For example, 90 gives an end time 1 hour 30 minutes after
        // the current UTC time.
        DateTime endTime = currentTime + TimeSpan.FromMinutes(allWeaponInfo[weapon].assembleTime);
        if (skipAssembleTime)
        {
            // An end time equal to now falls under the one-second threshold, so the call below
            // finishes and unlocks the weapon at once.
            endTime = currentTime;
        }
        weaponAssemblyTimers.Add(weapon, endTime);
        UpdateAssemblyTimers();

        totalAssembleWeaponCount++;
        // The notification panel opens only at the moment the lifetime assembly count reaches
        // exactly 2, and only on the Normal device type.
        if (totalAssembleWeaponCount == 2 && GameModel.deviceType == DeviceType.Normal)
        {
            Singleton<PanelModel>.instance.CreateNewWeaponNotificationPanel();
        }

        //remove the unlock cost of the weapon now since it's being unlocked
        int unlockCost = allWeaponInfo[weapon].unlockCost;
        Singleton<PlayerModel>.instance.AddGold(-unlockCost);

        WeaponPart[] weaponPart = (WeaponPart[])allWeaponInfo[weapon].weaponParts;

        Singleton<AnalyticsModel>.instance.LogPurchaseItem("Weapon." + weapon, ResourceType.Coin, unlockCost, 1);

        foreach (WeaponPart p in weaponPart)
        {
            // Parts are subtracted straight from the dictionary, not through
            // UpdateWeaponPartCountByOffset. So no count-changed delegate fires, and the need
            // counts and drop table are not updated here. The indexer read needs each part key to
            // be present already.
            this.ownedWeaponParts[p.weaponPartID] -= p.weaponPartCount;
        }
        return endTime;
    }

    /// <summary>
    /// Returns default(DateTime) when the weapon is not assembling. That is the same value
    /// AssembleWeapon returns when it refuses.
    /// </summary>
    public DateTime GetWeaponAssemblyEndTime(WeaponID weapon)
    {
        if (!weaponAssemblyTimers.ContainsKey(weapon))
        {
            return new DateTime();
        }
        return weaponAssemblyTimers[weapon];
    }

    public bool IsWeaponAssembling(WeaponID weaponID)
    {
        return weaponAssemblyTimers.ContainsKey(weaponID);
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made by the caller change the model's
    /// state.
    /// </summary>
    public Dictionary<WeaponID, DateTime> GetWeaponAssemblyTimers()
    {
        return weaponAssemblyTimers;
    }

    /// <summary>
    /// A self-scheduling check. Any previous pending Invoke is cancelled first, so only one call is
    /// ever pending. Timers ending within one second are finished, and the next call is set for the
    /// earliest timer still running.
    /// </summary>
    private void UpdateAssemblyTimers()
    {
        CancelInvoke("UpdateAssemblyTimers");
        DateTime now = GameController.instance.GetCurrentTimeUTC();
        DateTime nextUpdateTime = DateTime.MaxValue;
        List<WeaponID> timersToRemove = new List<WeaponID>();
        foreach (KeyValuePair<WeaponID, DateTime> pair in weaponAssemblyTimers)
        {
            if ((pair.Value - now) < TimeSpan.FromSeconds(1))
            {
                AssembleWeaponFinished(pair.Key);
                // Finished weapons are removed after the loop ends, because removing keys from a
                // Dictionary while enumerating it throws.
                timersToRemove.Add(pair.Key);
            }
            else
            {
                if (pair.Value < nextUpdateTime)
                {
                    nextUpdateTime = pair.Value;
                }
            }            
        }
        foreach (WeaponID weaponID in timersToRemove)
        {
            this.weaponAssemblyTimers.Remove(weaponID);
        }
        if (nextUpdateTime < DateTime.MaxValue)
        {
            // For example, timers ending at now+0.5s and now+30s: the first is finished and the
            // method runs again in 30 seconds. With no timers left, nothing is scheduled.
            float waitTime = Convert.ToSingle(nextUpdateTime.Subtract(now).TotalSeconds);
            Invoke("UpdateAssemblyTimers", waitTime);
        }
    }

    /// <summary>
    /// Does nothing unless the weapon is still Locked. Otherwise it unlocks the weapon, marks it
    /// new for the HUD, recounts, plays the narrator message only when the main menu is closed, and
    /// raises gotNewWeaponDelegate.
    /// </summary>
    private void AssembleWeaponFinished(WeaponID weapon)
    {
        if (GetWeaponLevel(weapon) != WeaponLevel.Locked)
        {
            if (GameModel.isTestMode)
            {
                Debug.LogError(weapon + " cannot be unlocked because it is not in Locked state.");
            }
            return;
        }
        allWeaponLevels[weapon] = WeaponLevel.Unlocked;
        this.newAssembledWeapons.Add(weapon);
        Singleton<HUD>.instance.UpdateWeaponPanelNewIcons(this.newAssembledWeapons);

        UpdateWeaponCount();

        if (!Singleton<HUD>.instance.IsMainMenuOpen())
        {
            Singleton<HUD>.instance.narrator.PlayMessage(NarratorMessageID.NotificationWeaponAssembled);
        }

        Debug.Log("weapon " + weapon + " doen assemble");
        if (gotNewWeaponDelegate != null)
        {
            gotNewWeaponDelegate(weapon);
        }
    }

    public int GetAssemblySpeedUpDiamondCost(WeaponID iWeaponID)
    {
        if (weaponAssemblyTimers.ContainsKey(iWeaponID))
        {
            TimeSpan tsRemaining = weaponAssemblyTimers[iWeaponID] - GameController.instance.GetCurrentTimeUTC();
            float dRemaining = (float)tsRemaining.TotalMinutes;
            // The cost grows with log10 of the minutes left. For example, with 100 minutes left
            // and a multiplier of 5 the cost is 2 × 5 = 10. Under one minute the time left is
            // treated as one minute, so the cost is zero.
            float dCost = (Mathf.Log10(Mathf.Max(dRemaining, 1.0f))) * ServerVarsModel.speedUpCostMultiplier;
            // Rounds to the nearest whole diamond. For example, 50 minutes left with a multiplier
            // of 5 gives log10(50) ≈ 1.70, times 5 ≈ 8.49, which rounds to 8.
            int iCost = Mathf.RoundToInt(dCost);
            return iCost;
        }
        return 0;
    }

    /// <summary>
    /// Pays the current diamond cost, then sets the end time to now. The timer update that follows
    /// finishes the weapon straight away. HaveEnoughDiamond also receives the purchase type and the
    /// weapon as a string.
    /// </summary>
    public void SpeedUpAssembly(WeaponID weapon)
    {
        int diamondCost = GetAssemblySpeedUpDiamondCost(weapon);
        if (Singleton<PlayerModel>.instance.HaveEnoughDiamond(diamondCost, true, PurchaseType.WeaponAssemblySpeedup,weapon + string.Empty))
        {
            AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
            Singleton<PlayerModel>.instance.AddDiamond(-diamondCost);
            Singleton<AnalyticsModel>.instance.LogPurchaseItem(PurchaseType.WeaponAssemblySpeedup + "." + weapon, ResourceType.Diamond, diamondCost, 1);
            weaponAssemblyTimers[weapon] = Singleton<GameController>.instance.GetCurrentTimeUTC();
            UpdateAssemblyTimers();
        }
    }

    /// <summary>
    /// True until WeaponSelected removes the weapon from the new list.
    /// </summary>
    public bool WeaponIsNew(WeaponID weapon)
    {
        return this.newAssembledWeapons.Contains(weapon);
    }

    /// <summary>
    /// Selecting a weapon clears its new flag only during the InGame state. In other states the
    /// flag stays.
    /// </summary>
    public void WeaponSelected(WeaponID weapon)
    {
        if (GameController.instance.currentGameState != GameState.InGame)
          return;
        this.newAssembledWeapons.Remove(weapon);
        Singleton<HUD>.instance.UpdateWeaponPanelNewIcons(this.newAssembledWeapons);
    }

    /// <summary>
    /// The buy price comes from the part info's diamond cost method, not a stored field. The lookup
    /// throws for a part that has no info.
    /// </summary>
    public int GetWeaponPartBuyPrice(WeaponPartID weaponPartID)
    {
        WeaponPartInfo hInfo = this.allWeaponPartInfo[weaponPartID];
        return hInfo.GetWeaponPartDiamondCost();
    }

    public int GetWeaponPartSellPrice(WeaponPartID weaponPartID)
    {
        return allWeaponPartInfo[weaponPartID].sellPrice;
    }

    /// <summary>
    /// Adds one part after the diamond check and before the diamonds are taken. Because the offset
    /// is positive, the need count and collected total are updated too.
    /// </summary>
    public void BuyWeaponPart(WeaponPartID weaponPartID)
    {
        int diamondCost = GetWeaponPartBuyPrice(weaponPartID);
        if (Singleton<PlayerModel>.instance.HaveEnoughDiamond(diamondCost, true, PurchaseType.WeaponPart, weaponPartID + string.Empty))
        {
            UpdateWeaponPartCountByOffset(weaponPartID, 1);
            Singleton<PlayerModel>.instance.AddDiamond(-diamondCost);
            Singleton<AnalyticsModel>.instance.LogPurchaseItem(PurchaseType.WeaponPart + "." + weaponPartID, ResourceType.Diamond, diamondCost, 1);

        }
    }

    /// <summary>
    /// Removes one part and pays the sell price in gold. The negative offset leaves the collected
    /// total and the need count unchanged.
    /// </summary>
    public void SellWeaponPart(WeaponPartID weaponPartID)
    {
        int price = GetWeaponPartSellPrice(weaponPartID);
        UpdateWeaponPartCountByOffset(weaponPartID, -1);
        Singleton<PlayerModel>.instance.AddGold(price);
    }

    public bool IsCustomizable(WeaponID iWeapon)
    {
        return allWeaponInfo[iWeapon].isCustomizable;
    }

    /// <summary>
    /// As with weapon levels, a missing entry is written as None on first read, and that entry is
    /// then saved.
    /// </summary>
    public WeaponCustomizationID GetCustomization(WeaponID iWeapon)
    {
        WeaponCustomizationID iCustomization;
        if (!allWeaponCustomizations.TryGetValue(iWeapon, out iCustomization))
        {
            iCustomization = allWeaponCustomizations[iWeapon] = WeaponCustomizationID.None;
        }
        return iCustomization;
    }

    /// <summary>
    /// Overwrites any earlier customization, then notifies listeners with the weapon and its new
    /// customization.
    /// </summary>
    public void SetCustomization(WeaponID iWeapon, WeaponCustomizationID iCustomization)
    {
        allWeaponCustomizations[iWeapon] = iCustomization;

        if (weaponCustomizationChangedDelegate != null)
        {
            weaponCustomizationChangedDelegate(iWeapon, iCustomization);
        }
    }

    private void PrintAllCustomizations()
    {
        foreach (KeyValuePair<WeaponID, WeaponCustomizationID> pair in allWeaponCustomizations)
        {
            Debug.LogError(pair.Key + ": " + pair.Value);
        }
    }

    /// <summary>
    /// Central path for changing a part count: it creates a missing entry at 0, applies the offset,
    /// fires the static delegate with the new count and the offset, and then queues a drop table
    /// rebuild.
    /// </summary>
    public void UpdateWeaponPartCountByOffset(WeaponPartID weaponPartID, int iOffset)
    {

        if (GameModel.isTestMode)
        {
            Debug.Log("Add weapon part " + weaponPartID + " by " + iOffset);
        }
        if (!ownedWeaponParts.ContainsKey(weaponPartID))
        {
            ownedWeaponParts.Add(weaponPartID, 0);
            if (GameModel.isTestMode)
            {
                Debug.Log("weapon part does nto exist yet, create " + weaponPartID);
            }
        }

        int weaponPartCount = ownedWeaponParts[weaponPartID];
        if (GameModel.isTestMode)
        {
            Debug.Log(weaponPartID + " count was " + weaponPartCount);
        }
        weaponPartCount += iOffset;
        ownedWeaponParts[weaponPartID] = weaponPartCount;
        if (GameModel.isTestMode)
        {
            Debug.Log(weaponPartID + " count is now " + ownedWeaponParts[weaponPartID]);
        }

        if (weaponPartCountChangedDelegate != null)
        {
            weaponPartCountChangedDelegate(weaponPartID, weaponPartCount, iOffset);
        }

        // Only gains reduce the need count and add to the total collected. For example, +2 of a
        // part still needed 5 times leaves a need of 3.
        if (iOffset > 0)
        {
            totalWeaponPartsCollected += iOffset;
            IncrementWeaponPartNeedCount(weaponPartID, (-1 * iOffset));
        }

        UpdateDropChanceArraySoon();
    }

    /// <summary>
    /// Like GetWeaponLevel, reading an unknown part adds a 0 entry to the saved dictionary.
    /// </summary>
    public int GetWeaponPartCount(WeaponPartID weaponPartID)
    {
        if (!ownedWeaponParts.ContainsKey(weaponPartID))
        {
            ownedWeaponParts.Add(weaponPartID, 0);
        }

        return ownedWeaponParts[weaponPartID];
    }

    /// <summary>
    /// Zero below the workshop unlock level. Above it, the chance is linear in player level with a
    /// floor. For example, a base of 0.05, a slope of 0.002 and level 20 give 0.09, raised to the
    /// minimum if it is lower.
    /// </summary>
    public float GetWeaponPartDropChance()
    {
        if ((int)Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_WORKSHOP)
        {
            return 0.0f;
        }
        float result = ServerVarsModel.weaponPartDropChanceBase;
        result += ((int)Singleton<PlayerModel>.instance.level * ServerVarsModel.weaponPartDropChanceLevelSlope);
        result = Mathf.Max(result, ServerVarsModel.weaponPartDropChanceMin);
        return result;
    }

    /// <summary>
    /// A positive need means more of that part is still wanted. The result is never below 0; for
    /// example, a need of 2 plus an offset of -5 gives 0. WeaponPartID.None is ignored.
    /// </summary>
    public void IncrementWeaponPartNeedCount(WeaponPartID iWeaponPartID, int iOffset)
    {
        if (iWeaponPartID == WeaponPartID.None)
        {
            return;
        }
        if (weaponPartNeedCount.ContainsKey(iWeaponPartID))
        {
            weaponPartNeedCount[iWeaponPartID] = weaponPartNeedCount[iWeaponPartID] + iOffset;
        }
        else
        {
            weaponPartNeedCount[iWeaponPartID] = iOffset;
        }
        if (weaponPartNeedCount[iWeaponPartID] < 0)
        {
            weaponPartNeedCount[iWeaponPartID] = 0;
        }
    }

    /// <summary>
    /// Parts whose enum value is at or above Gold count as common. Only these are weighted by need
    /// in the drop table.
    /// </summary>
    public static bool IsCommonWeaponPart(WeaponPartID iWeaponPartID)
    {
        bool result = false;
        if (iWeaponPartID >= WeaponPartID.Gold)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Builds a cumulative distribution indexed by WeaponPartID. Each common part gets the weight
    /// max(need, 1) / diamond cost, so parts that are cheaper and more needed drop more often, and
    /// parts already covered still get a small weight.
    /// </summary>
    private void UpdateDropChanceArray()
    {
        float dTotalNeedCount = 0.0f;
        foreach (WeaponPartID weaponPartID in weaponPartNeedCount.Keys)
        {
            if (weaponPartID == WeaponPartID.None || !IsCommonWeaponPart(weaponPartID))
            {
                continue;
            }
            int iNeedCount = weaponPartNeedCount[weaponPartID];
            if (iNeedCount < 1)
            {
                iNeedCount = 1;
            }
            float dNeed = iNeedCount * 1.0f / allWeaponPartInfo[weaponPartID].GetWeaponPartDiamondCost();
            dropChanceArray[(int)weaponPartID] = dNeed;
            dTotalNeedCount += (float)dropChanceArray[(int)weaponPartID];
        }
        // Runs only when no common part added weight. In that case every non-None part in the need
        // table is weighted by 1 / diamond cost alone.
        if (dTotalNeedCount <= 0.0f)
        {
            foreach (WeaponPartID weaponPartID in weaponPartNeedCount.Keys)
            {
                if (weaponPartID == WeaponPartID.None)
                {
                    continue;
                }
                dropChanceArray[(int)weaponPartID] = 1.0f / allWeaponPartInfo[weaponPartID].GetWeaponPartDiamondCost();
                dTotalNeedCount += (float)dropChanceArray[(int)weaponPartID];
            }
        }
        float dChanceCount = 0.0f;
        for (int i = 0; i < dropChanceArray.Length; i++)
        {
            // Turns the weights into running sums. For example, a part at index 5 with weight 2
            // and one at index 6 with weight 1 (total 3) give 0.667 at index 5 and 1.0 at index 6,
            // with earlier entries at 0.
            float d = dropChanceArray[i] / dTotalNeedCount;
            dropChanceArray[i] = dChanceCount + d;
            dChanceCount = dropChanceArray[i];
        }
    }

    /// <summary>
    /// Restarts a one-second delay each time it is called, so a burst of part changes within that
    /// second triggers only one rebuild of the drop table.
    /// </summary>
    private void UpdateDropChanceArraySoon()
    {
        StopCoroutine("UpdateDropChanceArraySoonAction");
        StartCoroutine("UpdateDropChanceArraySoonAction");
    }

    private IEnumerator UpdateDropChanceArraySoonAction()
    {
        yield return new WaitForSeconds(1.0f);
        UpdateDropChanceArray();
    }

    /// <summary>
    /// Splits one roll in [0, 1] into bands: below joeBadgeChance gives JoeBadge, the next
    /// mapPartChance gives a map part, and the rest gives a common part. For example, with 0.01 and
    /// 0.1, a roll of 0.05 gives a map part. The Wood starting value is replaced in every branch.
    /// </summary>
    public WeaponPartID GetRandomDroppedWeaponPart(int partFromMapID = -1)
    {
        // Joe Badge
        WeaponPartID outcome = WeaponPartID.Wood;
        float f = UnityEngine.Random.Range(0.0f, 1.0f);
        if (f < ServerVarsModel.joeBadgeChance)
        {
            outcome = WeaponPartID.JoeBadge;
        }
        else if (f < ServerVarsModel.joeBadgeChance + ServerVarsModel.mapPartChance)
        {
            // A negative partFromMapID means no particular map, so a part from one of the unlocked
            // maps is chosen. Otherwise the value is cast straight to a part ID.
            if (partFromMapID < 0)
            {
                outcome = GetCrownRewardRandomMapPart();
            }
            else
            {
                outcome = (WeaponPartID)partFromMapID;
            }
        }
        else
        {
            outcome = GetRandomCommonPart();
        }
        return outcome;
    }

    public WeaponPartID GetRandomMapPart()
    {
        Debug.Log("YOU CALLED GET RANDOM MAP PART BUT THIS METHOD IS WRITTEN EXTREMELY INCORRECTLY");
        return (WeaponPartID)(UnityEngine.Random.Range(1, 11));
    }

    /// <summary>
    /// Map parts are taken to be consecutive enum values starting at Hedge, with one per map and at
    /// most 10. Random.Range with ints excludes its upper bound, so 3 unlocked maps give Hedge,
    /// Hedge+1 or Hedge+2.
    /// </summary>
    public WeaponPartID GetCrownRewardRandomMapPart()
    {
        int iHighestUnlockedMap = Singleton<MapModel>.instance.UnlockedMapsCount;
        if (iHighestUnlockedMap > 10)
        {
            iHighestUnlockedMap = 10;
        }
        if (GameModel.isTestMode)
        {
            Debug.Log("player has " + iHighestUnlockedMap + " unlocked maps");
        }
        return (WeaponPartID)(UnityEngine.Random.Range((int)WeaponPartID.Hedge, (int)WeaponPartID.Hedge + iHighestUnlockedMap));
    }

    /// <summary>
    /// Returns the first index from 1 upward whose running sum is greater than the roll. With the
    /// sums 0.667 at 5 and 1.0 at 6, a roll of 0.5 gives part 5 and 0.8 gives part 6. Gold is the
    /// fallback if no entry is greater.
    /// </summary>
    public WeaponPartID GetRandomCommonPart()
    {
        WeaponPartID outcome = WeaponPartID.Gold;
        float f = UnityEngine.Random.Range(0.0f, 1.0f);
        for (int i = 1; i < dropChanceArray.Length; i++)
        {
            if (f < dropChanceArray[i])
            {
                outcome = (WeaponPartID)i;
                break;
            }
        }
        return outcome;
    }

    /// <summary>
    /// Indexed by the numeric value of WeaponPartID and sized by GameConstants.WEAPON_PART_COUNT.
    /// Index 0 is never returned by GetRandomCommonPart.
    /// </summary>
    private float[] dropChanceArray = new float[GameConstants.WEAPON_PART_COUNT];
    private Dictionary<WeaponPartID, int> weaponPartNeedCount = new Dictionary<WeaponPartID, int>();

    /// <summary>
    /// Need counts must be built before the first table build, because the build reads them.
    /// </summary>
    private void InitDropChanceArray()
    {
        InitWeaponPartNeedCount();
        UpdateDropChanceArray();
    }

    /// <summary>
    /// Starts every known part at 0, adds the parts listed by each locked weapon that needs
    /// assembly and is not already assembling, then subtracts owned counts. For example, two such
    /// weapons each needing 3 of a part, with 4 owned, leave a need of 2.
    /// </summary>
    private void InitWeaponPartNeedCount()
    {
        foreach (WeaponPartID weaponPartID in allWeaponPartInfo.Keys)
        {
            if (weaponPartID == WeaponPartID.None)
            {
                continue;
            }
            weaponPartNeedCount[weaponPartID] = 0;
        }
        foreach (WeaponInfo weaponInfo in allWeaponInfo.Values)
        {
            if (weaponInfo.RequireAssembly && weaponInfo.WeaponLevel == WeaponLevel.Locked && !weaponAssemblyTimers.ContainsKey(weaponInfo.weaponID))
            {
                WeaponPart[] weaponParts = (WeaponPart[])weaponInfo.weaponParts;
                for (int i = 0; i< weaponParts.Length; i++)
                {
                    WeaponPartID weaponPartID = weaponParts[i].weaponPartID;
                    // Reads the entry before adding to it, so every part a weapon lists must be in
                    // the WeaponPartInfo doc, or this read throws.
                    weaponPartNeedCount[weaponPartID] = weaponPartNeedCount[weaponPartID] + weaponParts[i].weaponPartCount;
                }
            }
        }
        foreach (WeaponPartID weaponPartID in ownedWeaponParts.Keys)
        {
            IncrementWeaponPartNeedCount(weaponPartID, (-1 * ownedWeaponParts[weaponPartID]));
        }
    }

    /// <summary>
    /// Logs only the parts that are still needed, each with its count.
    /// </summary>
    public void TestShowWeaponPartNeedCount()
    {
        StringBuilder sResult = new StringBuilder();
        foreach (WeaponPartID weaponPartID in weaponPartNeedCount.Keys)
        {
            if (weaponPartNeedCount[weaponPartID] > 0)
            {
                sResult.Append(weaponPartID + "(" + weaponPartNeedCount[weaponPartID] + "),");
            }
        }
        Debug.LogError("Parts needed:" + sResult);
    }

    /// <summary>
    /// Turns the cumulative table back into per-part chances by subtracting each entry from the one
    /// before it. Only parts whose share is above zero are logged, and the None entry is printed
    /// first.
    /// </summary>
    public void TestShowDropChanceArray()
    {
        string sResult = string.Empty;
        sResult += WeaponPartID.None + string.Format(":{0:P2}", dropChanceArray[0]) + ", ";
        for (int i = 0; i < dropChanceArray.Length; i++)
        {
            if (i > 0 && dropChanceArray[i] != dropChanceArray[i - 1])
            {
                sResult += (WeaponPartID)i + string.Format(":{0:P2}", (dropChanceArray[i] - dropChanceArray[i - 1])) + ", ";
            }
        }
        Debug.Log("Drop Chance Array (incremental):" + sResult);
    }
}
