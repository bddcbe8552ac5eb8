/*
 * Tracks a crown boss that can be fought once per calendar day, along with a streak day that pays
 * a different reward each day. Initialize loads the per-day rewards from an info document.
 * LoadSaveDict restores the last win from the save and moves the streak day forward or resets it
 * using the time from SecurityModel, and CheckCrownBossDay repeats that step when the panel opens.
 * After a fight, VerifyCrownBossBeat routes to BeatCrownBoss, which pays the reward and records
 * the win, or to one of two paths that pay nothing. Availability and the countdown compare dates
 * from GetSecureNow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrownBossModel : Singleton<CrownBossModel>, ISavable
{
    /// <summary>
    /// Which kind of reward a day pays; BeatCrownBoss and the three panels each branch on every
    /// value to pay it or pick its icon and label.
    /// </summary>
    public enum CrownBossRewardType
    {
        WeaponPart,
        MapPart,
        Diamond,
        Gold,
        JoeBadge,
    }

    /// <summary>
    /// One row of the reward table: the streak day it belongs to, what kind of reward it is and how
    /// many.
    /// </summary>
    public struct DailyCrownBossRewardInfo
    {
        public int rewardDay;
        public CrownBossRewardType crownBossRewardType;
        public int rewardAmount;

        public DailyCrownBossRewardInfo(int rewardDay, CrownBossRewardType crownBossRewardType, int rewardAmount)
        {
            this.rewardDay = rewardDay;
            this.crownBossRewardType = crownBossRewardType;
            this.rewardAmount = rewardAmount;
        }
    }

    /// <summary>
    /// Boss looks used one after another, one per paid win; currentBossCustomization indexes this
    /// array and wraps to 0 after the last entry, so with ten entries the eleventh win shows the
    /// first look again.
    /// </summary>
    private BossInfo[] crownBossCustomizations = new BossInfo[] {
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.JoeOffice, ShoeID.JoeOffice, BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeOffice, NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.DaveLegal,    ShoeID.CarloPunk,  BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeOffice, NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.DickLaughing, ShoeID.JoeDevil, BeardID.JoeOffice, EyeID.JoeOffice, HairID.DmitryRudolph,      NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.LennieGraveRobber,    ShoeID.GitaR1D1,  BeardID.JoeOffice, EyeID.JoeOffice, HairID.ChrisFreeman,    NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.CarloVamp,   ShoeID.CarloBully, BeardID.JoeOffice, EyeID.JoeOffice, HairID.JustinSteven,  NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.BorisDwarf,   ShoeID.JoeGrandpa,  BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeOffice,        NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.JackWizard,  ShoeID.JoeRobo,   BeardID.JoeOffice, EyeID.JoeOffice, HairID.MarkOldman,       NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.DickPrince,  ShoeID.IanScientist, BeardID.JoeOffice, EyeID.JoeOffice, HairID.AlisonChatty,      NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.AlwinMerman,  ShoeID.CarloChef,   BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeZeus,          NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
        new BossInfo(BossID.Custom, SkinID.White, ClothingID.ChrisRichDude,   ShoeID.SatoCavity,  BeardID.JoeOffice, EyeID.JoeOffice, HairID.EastMonkey,       NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
    };


    public int currentBossCustomization { get; private set; }
    /// <summary>
    /// Index of the look beaten last. It is saved, and the current look is rebuilt from it as this
    /// value plus one, so -1 (nothing saved) gives look 0.
    /// </summary>
    public int lastDefeatedBossCustomization { get; private set; }

    /// <summary>
    /// Time of the last win, or of a win the server rejected. Only its date part decides
    /// availability, and 0 ticks is the reset value, which never falls on today.
    /// </summary>
    public System.DateTime lastDefeatedCrownBossDate { get; private set; }
    /// <summary>
    /// Streak day that was current at the last paid win. A one-day gap advances the streak only
    /// while currentCrownBossDay still equals this, so running the roll twice on the same day does
    /// not advance it twice.
    /// </summary>
    public int lastDefeatedCrownBossDay { get; private set; }
    public bool crownBossNotificationsEnabled { get; private set; }
    /// <summary>
    /// Streak day that is shown and paid next, kept within 1..30 by the wrap in the roll and the
    /// lower guard.
    /// </summary>
    public int currentCrownBossDay { get; private set; }

    /// <summary>
    /// Makes Initialize run only once, so the reward table is not rebuilt and the defaults do not
    /// overwrite loaded values.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Keyed by streak day and filled only by Initialize, so GetDailyCrownBossReward needs
    /// Initialize to have run first.
    /// </summary>
    public Dictionary<int, DailyCrownBossRewardInfo> dailyRewardInfos;

	/// <summary>
	/// The win time is stored as ticks. The day is stored under a key with a New suffix, and
	/// LoadSaveDict reads back exactly these keys, so a key renamed on one side silently falls back
	/// to the default on load.
	/// </summary>
	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
        saveDict.Add("lastDefeatedCrownBossDate", (lastDefeatedCrownBossDate.Ticks));
        saveDict.Add("lastDefeatedCrownBossDayNew", (lastDefeatedCrownBossDay));
        saveDict.Add("lastDefeatedBossCustomization", (lastDefeatedBossCustomization));
		saveDict.Add("crownBossNotificationsEnabled", (crownBossNotificationsEnabled));
        saveDict.Add("currentCrownBossDay", (currentCrownBossDay));

		return saveDict;
	}

	public void LoadSaveDict(SaveDict saveDict)
	{
        // Sets the defaults first, so a missing notification key falls back to the true set there.
        if (!initialized) Initialize();

		crownBossNotificationsEnabled = saveDict.GetValueOrDefault<bool>("crownBossNotificationsEnabled", crownBossNotificationsEnabled);

        // A save with no date loads as 0 ticks, which is never today, so the boss counts as
        // available.
        lastDefeatedCrownBossDate = new DateTime(saveDict.GetValueOrDefault<long>("lastDefeatedCrownBossDate", 0));
        lastDefeatedCrownBossDay = saveDict.GetValueOrDefault<int>("lastDefeatedCrownBossDayNew", 0);
        lastDefeatedBossCustomization = saveDict.GetValueOrDefault<int>("lastDefeatedBossCustomization", -1);

        // Continues the look rotation after the last beaten look: a saved 9 gives 10, which wraps
        // to 0 with ten looks.
        currentBossCustomization = lastDefeatedBossCustomization + 1;
        if (currentBossCustomization >= crownBossCustomizations.Length) currentBossCustomization = 0;

        currentCrownBossDay = saveDict.GetValueOrDefault<int>("currentCrownBossDay", 1);

        // Whole calendar days between today and the last win, comparing dates only: a win at 23:59
        // and a load at 00:01 the next day give 1.
        System.TimeSpan timeSpan = GetSecureNow().Date - lastDefeatedCrownBossDate.Date;
        int daysBetweenDefeatDate = (int)Mathf.Floor((float)timeSpan.TotalDays);

        if(GameModel.isTestMode) Debug.Log("Last defeated crown boss day: " + lastDefeatedCrownBossDay);
        if(GameModel.isTestMode) Debug.Log("Last saved current crown boss day: " + currentCrownBossDay + ", Days between last deafeat and now: " + daysBetweenDefeatDate);

        // A win dated after now clears the win date and restarts the streak at day 1.
        if (lastDefeatedCrownBossDate.Ticks > GetSecureNow().Ticks)
        {
            Debug.Log("Last defeated crown boss greater than now!");
            lastDefeatedCrownBossDate = new DateTime(0);
            currentCrownBossDay = 1;
        }
        else if (daysBetweenDefeatDate > 1)
        {
            // At least one whole day was missed, so the streak starts over.
            currentCrownBossDay = 1;
            if(GameModel.isTestMode) Debug.Log("reset crown boss day, days greater than 1");
        }
        else if (daysBetweenDefeatDate == 1)
        {
            // The day after a paid win: advance once, and wrap from 30 to 1. If the day has
            // already moved past the win day, it is left as it is.
            if (currentCrownBossDay == lastDefeatedCrownBossDay)
            {
                currentCrownBossDay++;
                if (currentCrownBossDay > 30) currentCrownBossDay = 1;
                if(GameModel.isTestMode) Debug.Log("increase crown boss day");
            }
            else
            {
                if(GameModel.isTestMode) Debug.Log("day difference is 1, but we already increased the day");
            }
        }
        else
        {
            if(GameModel.isTestMode) Debug.Log("same crown boss day");
        }

        if (currentCrownBossDay < 1) currentCrownBossDay = 1; // just in case
	}

    /// <summary>
    /// The same roll as in LoadSaveDict but without the future-date check. The panel runs it on
    /// open so that a day boundary passed while the game was running takes effect. It is skipped
    /// while a crown battle runs, leaving unchanged the day that BeatCrownBoss will pay.
    /// </summary>
    public void CheckCrownBossDay()
    {
        if (Singleton<CrownBossController>.instance.isCrownBattle) return;

        DateTime now = GetSecureNow();
        DateTime current = now.Date;
        DateTime lastBoss = lastDefeatedCrownBossDate;

        TimeSpan elapsed = current - lastBoss.Date;
        int daysBetweenDefeatDate = (int)Mathf.Floor((float)elapsed.TotalDays);

        if(GameModel.isTestMode) Debug.Log("Last defeated crown boss day: " + lastDefeatedCrownBossDay);
        if(GameModel.isTestMode) Debug.Log("Last saved current crown boss day: " + currentCrownBossDay + ", Days between last deafeat and now: " + daysBetweenDefeatDate);

        if (daysBetweenDefeatDate > 1)
        {
            currentCrownBossDay = 1;
            if(GameModel.isTestMode) Debug.Log("reset crown boss day, days greater than 1");
        }
        else if (daysBetweenDefeatDate == 1)
        {
            if (currentCrownBossDay == lastDefeatedCrownBossDay)
            {
                currentCrownBossDay++;
                if (currentCrownBossDay > 30) currentCrownBossDay = 1;
                if(GameModel.isTestMode) Debug.Log("increase crown boss day");
            }
            else
            {
                if(GameModel.isTestMode) Debug.Log("day difference is 1, but we already increased the day");
            }
        }
        else
        {
            if(GameModel.isTestMode) Debug.Log("same crown boss day");
        }

        if (currentCrownBossDay < 1) currentCrownBossDay = 1; // just in case
    }

    /// <summary>
    /// Sets the defaults and builds the reward table from the CrownBossRewardInfo info document. A
    /// row whose Day, RewardType or Amount cannot be read is logged and skipped. Dictionary.Add
    /// throws if the same Day appears twice.
    /// </summary>
    public void Initialize()
    {
        if (initialized) return;

        currentCrownBossDay = 1;
        lastDefeatedCrownBossDay = 0;
        crownBossNotificationsEnabled = true;
        initialized = true;

        dailyRewardInfos = new Dictionary<int, DailyCrownBossRewardInfo>();
        InfoDoc doc = InfoDocs.GetInfoDoc("CrownBossRewardInfo");
        foreach (InfoDocRow row in doc)
        {
            int rewardDay;
            if (!row.TryGetCell("Day", out rewardDay))
            {
                Debug.LogError("Reward day parsing failed.");
                continue;
            }

            CrownBossRewardType type;
            if (!row.TryGetCell("RewardType", out type))
            {
                Debug.LogError("CrownBossRewardType parsing failed at " + rewardDay);
                continue;
            }

            int rewardAmount;
            if (!row.TryGetCell("Amount", out rewardAmount))
            {
                Debug.LogError("Amount parsing failed at " + rewardDay);
                continue;
            }

            dailyRewardInfos.Add(rewardDay, new DailyCrownBossRewardInfo(rewardDay, type, rewardAmount)); 
        }
    }

    /// <summary>
    /// A day missing from the table logs an error and returns one gold, so callers always get a
    /// value for display or payment.
    /// </summary>
    public DailyCrownBossRewardInfo GetDailyCrownBossReward(int day)
    {
        if (dailyRewardInfos.ContainsKey(day)) return dailyRewardInfos[day];
        else
        {
            Debug.LogError("Day " + day + " is not a valid day");
            return new DailyCrownBossRewardInfo(day, CrownBossRewardType.Gold, 1);
        }
    }

    /// <summary>
    /// Test mode only. Clearing the win date makes the boss available again today.
    /// </summary>
    public void ClearLastDefeatTime()
    {
        if (GameModel.isTestMode)
        {
            Debug.Log("Resetting crown boss defeat");
            lastDefeatedCrownBossDate = new DateTime(0);
        }
    }

    /// <summary>
    /// Test mode only. Advances the streak day with the same wrap from 30 to 1 as the roll.
    /// </summary>
    public void IncreaseRewardDay()
    {
        if (GameModel.isTestMode)
        {
            currentCrownBossDay++;
            if (currentCrownBossDay > 30) currentCrownBossDay = 1;
            Debug.Log("Crown boss day now " + currentCrownBossDay);
        }
    }

    /// <summary>
    /// In test mode it pays at once. Otherwise the server answer decides: a success with valid true
    /// pays, a success with valid false records the day without paying, and a failed request only
    /// ends the battle.
    /// </summary>
    public void VerifyCrownBossBeat()
    {
        if (GameModel.isTestMode)
        {
            BeatCrownBoss();
        } 
        else
        {
            ServerAPI.VerifyCrownBoss((ServerResponse response) =>
            {
                if (response.IsSuccess && response.GetBool("valid"))
                {
                    BeatCrownBoss();
                }
                else if (response.IsSuccess && !response.GetBool("valid"))
                {
                    BeatCrownBossNoReward();
                }
                else
                {
                    BeatBossNoInternet();
                }
            });
        }
    }

    /// <summary>
    /// The beat time is read first. The reward panel and the payout both use currentCrownBossDay
    /// before the win day is recorded at the end, so recording it earlier would not change the paid
    /// day but moving the roll in between would.
    /// </summary>
    public void BeatCrownBoss()
    {
        if (GameModel.isTestMode) Debug.Log("crown boss beat okay");

        DateTime beatTime = GetSecureNow();

        Singleton<PanelModel>.instance.CreateCrownBossRewardPanel(currentCrownBossDay);

        DailyCrownBossRewardInfo reward = GetDailyCrownBossReward(currentCrownBossDay);
        if(reward.crownBossRewardType == CrownBossRewardType.JoeBadge)
        {
            if(GameModel.isTestMode) Debug.Log("Reward player " + reward.rewardAmount + " joe badge");
            Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(WeaponPartID.JoeBadge, reward.rewardAmount);

        }
        else if (reward.crownBossRewardType == CrownBossRewardType.Diamond)
        {
            if (GameModel.isTestMode) Debug.Log("Reward player " + reward.rewardAmount + " diamonds");
            Singleton<PlayerModel>.instance.AddDiamond(reward.rewardAmount);
        }
        else if (reward.crownBossRewardType == CrownBossRewardType.Gold)
        {
            if (GameModel.isTestMode) Debug.Log("Reward player " + reward.rewardAmount + " gold");
            Singleton<PlayerModel>.instance.AddGold(reward.rewardAmount);
        }
        else if (reward.crownBossRewardType == CrownBossRewardType.MapPart)
        {
            if (GameModel.isTestMode) Debug.Log("Reward player " + reward.rewardAmount + " random map parts");
            // Each map part is drawn separately, so an amount of 3 can give three different parts.
            for(int i = 0; i < reward.rewardAmount; i ++)
            {
                WeaponPartID partID = Singleton<WeaponModel>.instance.GetCrownRewardRandomMapPart();
                if(GameModel.isTestMode) Debug.Log("give player " + partID + " map parts");
                Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(partID, 1);
            }
        }
        else if (reward.crownBossRewardType == CrownBossRewardType.WeaponPart)
        {
            if (GameModel.isTestMode) Debug.Log("Reward player " + reward.rewardAmount + " random weapon parts");

            for (int i = 0; i < reward.rewardAmount; i++)
            {
                // Each weapon part is a separate random pick, adding one at a time.
                Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset( Singleton<WeaponModel>.instance.GetRandomCommonPart(), 1);       
            }
        }

        // increase the crown boss customization index for the next beat
        lastDefeatedBossCustomization = currentBossCustomization;

        // Wraps with the array length, so with ten looks index 9 goes to 0.
        currentBossCustomization++;

        if (currentBossCustomization >= crownBossCustomizations.Length) currentBossCustomization = 0;

        // Recording the date makes IsCrownBossAvailable false until the next calendar day.
        // Recording the day lets tomorrow's roll advance the streak.
        lastDefeatedCrownBossDate = beatTime;

        lastDefeatedCrownBossDay = currentCrownBossDay;
    }

    /// <summary>
    /// The server rejected the win. It shows an error and stamps today so no retry is possible
    /// today, but leaves the streak day and the look as they were. The battle is cleaned up here
    /// because no reward panel is opened to do it.
    /// </summary>
    public void BeatCrownBossNoReward()
    {
        if(GameModel.isTestMode) Debug.Log("cheater detected");

        Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_ERROR"), AlertPanelSize.Normal);
        lastDefeatedCrownBossDate = GetSecureNow();
        Singleton<CrownBossController>.instance.CleanUpCrownBossBattle();
    }

    /// <summary>
    /// The request failed. It only shows the error and cleans up; no date is stamped, so the boss
    /// stays available today.
    /// </summary>
    public void BeatBossNoInternet()
    {
        if(GameModel.isTestMode) Debug.Log("no internet");

        Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_ERROR"), AlertPanelSize.Normal);
        Singleton<CrownBossController>.instance.CleanUpCrownBossBattle();
    }

    /// <summary>
    /// Available whenever today's date differs from the date of the last win.
    /// IsCurrentCrownBossDefeated returns the exact opposite.
    /// </summary>
    public bool IsCrownBossAvailable()
    {
        DateTime now = GetSecureNow();

        if (now.Date == lastDefeatedCrownBossDate.Date)
        {
            return false;
        }
        else return true;
    }

    public bool IsCurrentCrownBossDefeated()
    {
        DateTime now = GetSecureNow();

        if (now.Date == lastDefeatedCrownBossDate.Date)
        {
            return true;
        }
        else return false;
    }

    /// <summary>
    /// Turning notifications on also registers the local notifications again; turning them off does
    /// nothing more here.
    /// </summary>
    public void ToggleCrownBossNotifications()
    {
        crownBossNotificationsEnabled = !crownBossNotificationsEnabled;
        if(crownBossNotificationsEnabled) Singleton<LocalNotificationController>.instance.RegisterLocalNotifications();
    }

    public BossInfo GetCurrentBossCustomization()
    {
        return crownBossCustomizations[currentBossCustomization];
    }

    /// <summary>
    /// Every date check and countdown in this class uses this time instead of the device clock.
    /// </summary>
    DateTime GetSecureNow()
    {
        return Singleton<SecurityModel>.instance.GetCurrentTimeUTC();
    }

    /// <summary>
    /// Refuses with an alert when SecurityModel is not synced to the server. Otherwise it allows
    /// the fight only when the boss is available, and a cooldown refusal shows no alert.
    /// </summary>
    public bool VerifyCrownBossBegin()
    {
        if (Singleton<SecurityModel>.instance.IsSyncedToServer() == false)
        {
            Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_NEEDS_INTERNET"), AlertPanelSize.Normal);
            return false;
        }
        else if (IsCrownBossAvailable())
        {
            return true;
        }
        else return false; // cool down	
    }

    /// <summary>
    /// Time until 00:00:01 of the next day, in the same time base as GetSecureNow: at 22:30:00 it
    /// gives 1:30:01.
    /// </summary>
    public TimeSpan GetCurrentTimeSpan()
    {
        DateTime now = GetSecureNow();
        DateTime tomorrowMidnight = new DateTime(now.Year, now.Month, now.Day, 0, 0, 1);
        tomorrowMidnight = tomorrowMidnight.AddDays(1);
        TimeSpan span = (tomorrowMidnight - now);

        return span;
    }
}
