/*
 * Holds one boss's appearance, voice and name, its unlock rule and progress state, and up to three
 * rewards. Constructors fill it from enum values, from another BossInfo, or from a dictionary of
 * enum-name strings, and GetDict writes the appearance and name back out. SetUpBossState sets the
 * unlock state from weapon and player progress read from the WeaponModel and PlayerModel
 * singletons, and leaves an Unlocked or Defeated boss alone. Customization is read and written by
 * category as plain ints, and CompareTo tells whether two bosses look and sound the same.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BossInfo
{
    /// <summary>
    /// All properties have private setters, so outside code changes a BossInfo only through its Set
    /// methods.
    /// </summary>
    public BossID bossID { get; private set; }
    public SkinID skinID { get; private set; }
    public ClothingID clothingID { get; private set; }
    public ShoeID shoeID { get; private set; }
    public BeardID beardID { get; private set; }
    public EyeID eyeID { get; private set; }
    public HairID hairID { get; private set; }
    public NoseID noseID { get; private set; }
    public FaceBlemishID faceBlemishID { get; private set; }
    public HatID hatID { get; private set; }
    public GlassesID glassesID { get; private set; }
    public MouthID mouthID { get; private set; }
    public BossVoiceID bossVoiceID { get; private set; }
    /// <summary>
    /// The constructors default this to the boss ID's enum name; SetName or the dictionary's
    /// BossName entry replaces it.
    /// </summary>
    public string bossName { get; private set; }
    public BossUnlockRequirement unlockRequirement { get; private set; }
    /// <summary>
    /// This is read as a WeaponID name for the Weapon rule and as a WeaponCategory name for
    /// WeaponCategoryCount; other rules do not use it.
    /// </summary>
    public string unlockID { get; private set; }
    /// <summary>
    /// This is the threshold for the count-based rules (weapon count, category count, player level
    /// or boss trophies). Each rule is met when the value is at least this.
    /// </summary>
    public int unlockCount { get; private set; }
    public BossState bossState { get; private set; }

    //reward
    public BossRewardType rewardType1 { get; private set; }
    public WeaponPartID rewardID1 { get; private set; }
    public int rewardCount1 { get; private set; }
    public BossRewardType rewardType2 { get; private set; }
    public WeaponPartID rewardID2 { get; private set; }
    public int rewardCount2 { get; private set; }
    public BossRewardType rewardType3 { get; private set; }
    public WeaponPartID rewardID3 { get; private set; }
    public int rewardCount3 { get; private set; }

    /// <summary>
    /// This is set only in constructors, and only for JoeOffice; nothing in this class clears it.
    /// </summary>
    public bool bossBeaten { get; private set; }

    /// <summary>
    /// Builds an appearance-only boss with no unlock rule and no rewards, named after its ID.
    /// </summary>
    public BossInfo(BossID bossID,
                    SkinID skinID,
                    ClothingID clothingID,
                    ShoeID shoeID,
                    BeardID beardID,
                    EyeID eyeID,
                    HairID hairID,
                    NoseID noseID,
                    FaceBlemishID faceBlemishID,
                    HatID hatID,
                    GlassesID glassesID,
                    MouthID mouthID,
                    BossVoiceID bossVoiceID)
    {
		
        this.bossID = bossID;
        this.skinID = skinID;
        this.clothingID = clothingID;
        this.shoeID = shoeID;
        this.beardID = beardID;
        this.eyeID = eyeID;
        this.hairID = hairID;
        this.noseID = noseID;
        this.hatID = hatID;
        this.glassesID = glassesID;
        this.mouthID = mouthID;
        this.bossVoiceID = bossVoiceID;
        this.faceBlemishID = faceBlemishID;

        this.unlockRequirement = BossUnlockRequirement.None;
        this.bossName = this.bossID.ToString();
		// JoeOffice counts as beaten from the start. Every other ID keeps the enum's default
		// bossState, because SetUpBossState is not called in this constructor.
		if (bossID == BossID.JoeOffice) {
			this.bossBeaten = true;
			this.bossState = BossState.Defeated;
		}
    }

    /// <summary>
    /// The full constructor for bosses with unlock rules and rewards. The state is computed from
    /// progress as it stands at construction time.
    /// </summary>
    public BossInfo(BossID bossID,
                    SkinID skinID,
                    ClothingID clothingID,
                    ShoeID shoeID,
                    BeardID beardID,
                    EyeID eyeID,
                    HairID hairID,
                    NoseID noseID,
                    FaceBlemishID faceBlemishID,
                    HatID hatID,
                    GlassesID glassesID,
                    MouthID mouthID,
                    BossVoiceID bossVoiceID,
                    BossUnlockRequirement unlockRequirement,
                    string unlockID,
                    int unlockCount,
                    BossRewardType rewardType1,
                    WeaponPartID rewardID1,
                    int rewardCount1,
                    BossRewardType rewardType2,
                    WeaponPartID rewardID2,
                    int rewardCount2,
                    BossRewardType rewardType3,
                    WeaponPartID rewardID3,
                    int rewardCount3
                    )
    {
        this.bossID = bossID;
        this.skinID = skinID;
        this.clothingID = clothingID;
        this.shoeID = shoeID;
        this.beardID = beardID;
        this.eyeID = eyeID;
        this.hairID = hairID;
        this.noseID = noseID;
        this.hatID = hatID;
        this.glassesID = glassesID;
        this.mouthID = mouthID;
        this.bossVoiceID = bossVoiceID;
        this.faceBlemishID = faceBlemishID;

        this.bossName = this.bossID.ToString();

        this.unlockRequirement = unlockRequirement;
        this.unlockID = unlockID;
        this.unlockCount = unlockCount;
        // The state is set to Locked first, so SetUpBossState passes its early return and decides
        // from the requirement. If the requirement is unmet, the boss stays Locked.
        this.bossState = BossState.Locked;
        SetUpBossState();

        this.rewardType1 = rewardType1;
        this.rewardID1 = rewardID1;
        this.rewardCount1 = rewardCount1;

        this.rewardType2 = rewardType2;
        this.rewardID2 = rewardID2;
        this.rewardCount2 = rewardCount2;

        this.rewardType3 = rewardType3;
        this.rewardID3 = rewardID3;
        this.rewardCount3 = rewardCount3;

		// This runs after SetUpBossState, so JoeOffice ends up Defeated whatever its requirement
		// produced.
		if (bossID == BossID.JoeOffice) {
			this.bossBeaten = true;
			this.bossState = BossState.Defeated;
		}
    }

    /// <summary>
    /// Copies only the ID, appearance and voice. Unlock data, rewards and state are not copied, and
    /// the name is reset to the ID string rather than taken from iBossInfo.bossName.
    /// </summary>
    public BossInfo(BossInfo iBossInfo)
    {
        this.bossID = iBossInfo.bossID;
        this.skinID = iBossInfo.skinID;
        this.clothingID = iBossInfo.clothingID;
        this.shoeID = iBossInfo.shoeID;
        this.beardID = iBossInfo.beardID;
        this.eyeID = iBossInfo.eyeID;
        this.hairID = iBossInfo.hairID;
        this.noseID = iBossInfo.noseID;
        this.faceBlemishID = iBossInfo.faceBlemishID;
        this.hatID = iBossInfo.hatID;
        this.glassesID = iBossInfo.glassesID;
        this.mouthID = iBossInfo.mouthID;
        this.bossVoiceID = iBossInfo.bossVoiceID;
        this.bossName = iBossInfo.bossID.ToString();
        this.unlockRequirement = BossUnlockRequirement.None;

		// This reads bossID, which was already copied above, so a copied JoeOffice is marked
		// beaten again.
		if (bossID == BossID.JoeOffice) {
			this.bossBeaten = true;
			this.bossState = BossState.Defeated;
		}
    }

    /// <summary>
    /// Each key is optional. A missing key leaves its field at the enum default, and a missing
    /// BossName leaves bossName null. Present values must be strings holding enum names parsed by
    /// Utils.GetEnum; a value that is not a string throws InvalidCastException at the cast. The
    /// unlock rule, rewards and state are not read.
    /// </summary>
    public BossInfo(Dictionary<string,object> dict)
    {
        if (dict.ContainsKey("BossID"))
        {
            this.bossID = (BossID)Utils.GetEnum(typeof(BossID), (string)dict["BossID"]);
        }
        if (dict.ContainsKey("SkinID"))
        {
            this.skinID = (SkinID)Utils.GetEnum(typeof(SkinID), (string)dict["SkinID"]);
        }
        if (dict.ContainsKey("ClothingID"))
        {
            this.clothingID = (ClothingID)Utils.GetEnum(typeof(ClothingID), (string)dict["ClothingID"]);
        }
        if (dict.ContainsKey("ShoeID"))
        {
            this.shoeID = (ShoeID)Utils.GetEnum(typeof(ShoeID), (string)dict["ShoeID"]);
        }
        if (dict.ContainsKey("BeardID"))
        {
            this.beardID = (BeardID)Utils.GetEnum(typeof(BeardID), (string)dict["BeardID"]);
        }
        if (dict.ContainsKey("EyeID"))
        {
            this.eyeID = (EyeID)Utils.GetEnum(typeof(EyeID), (string)dict["EyeID"]);
        }
        if (dict.ContainsKey("HairID"))
        {
            this.hairID = (HairID)Utils.GetEnum(typeof(HairID), (string)dict["HairID"]);
        }
        if (dict.ContainsKey("NoseID"))
        {
            this.noseID = (NoseID)Utils.GetEnum(typeof(NoseID), (string)dict["NoseID"]);
        }
        if (dict.ContainsKey("FaceBlemishID"))
        {
            this.faceBlemishID = (FaceBlemishID)Utils.GetEnum(typeof(FaceBlemishID), (string)dict["FaceBlemishID"]);
        }
        if (dict.ContainsKey("HatID"))
        {
            this.hatID = (HatID)Utils.GetEnum(typeof(HatID), (string)dict["HatID"]);
        }
        if (dict.ContainsKey("GlassesID"))
        {
            this.glassesID = (GlassesID)Utils.GetEnum(typeof(GlassesID), (string)dict["GlassesID"]);
        }
        if (dict.ContainsKey("MouthID"))
        {
            this.mouthID = (MouthID)Utils.GetEnum(typeof(MouthID), (string)dict["MouthID"]);
        }
        if (dict.ContainsKey("BossVoiceID"))
        {
            this.bossVoiceID = (BossVoiceID)Utils.GetEnum(typeof(BossVoiceID), (string)dict["BossVoiceID"]);
        }
        if (dict.ContainsKey("BossName"))
        {
            this.bossName = (string)dict["BossName"];
        }
    }

    /// <summary>
    /// Writes the appearance, voice and name under the same keys the dictionary constructor reads.
    /// The enum entries are stored as enum values, not as their names. Unlock, state and reward
    /// fields are left out.
    /// </summary>
    public Dictionary<string,object> GetDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["BossID"] = this.bossID;
        dict["SkinID"] = this.skinID;
        dict["ClothingID"] = this.clothingID;
        dict["ShoeID"] = this.shoeID;
        dict["BeardID"] = this.beardID;
        dict["EyeID"] = this.eyeID;
        dict["HairID"] = this.hairID;
        dict["NoseID"] = this.noseID;
        dict["FaceBlemishID"] = this.faceBlemishID;
        dict["HatID"] = this.hatID;
        dict["GlassesID"] = this.glassesID;
        dict["MouthID"] = this.mouthID;
        dict["BossVoiceID"] = this.bossVoiceID;
        dict["BossName"] = this.bossName;
        return dict;
    }

    /// <summary>
    /// Decides from current progress whether the boss is playable. A boss that is already Unlocked
    /// or Defeated is logged as an error and left unchanged. Each rule unlocks the boss only when
    /// met; an unmet rule, or a requirement not listed below, leaves the state as it was.
    /// </summary>
    public void SetUpBossState()
    {
        if (bossState == BossState.Unlocked || bossState == BossState.Defeated)
        {
            Debug.LogError("boss id: " + bossID);
            return;
        }
        // With no requirement the boss becomes playable at once.
        if (unlockRequirement == BossUnlockRequirement.None)
        {
            bossState = BossState.Unlocked;
        }
        else if (unlockRequirement == BossUnlockRequirement.Weapon)
        {
            WeaponID weaponID;
            Utils.TryConvert<WeaponID>(unlockID, out weaponID);
            // Any weapon level other than Locked counts, so owning the weapon at any level unlocks
            // the boss.
            if (Singleton<WeaponModel>.instance.GetWeaponLevel(weaponID) != WeaponLevel.Locked)
            {
                bossState = BossState.Unlocked;
            }
        }
        else if (unlockRequirement == BossUnlockRequirement.WeaponCount)
        {
            // The comparison is inclusive: with unlockCount 3, exactly 3 unlocked weapons already
            // unlock the boss.
            if (Singleton<WeaponModel>.instance.numUnlockedWeapon >= unlockCount)
            {
                bossState = BossState.Unlocked;
            }
        }
        else if (unlockRequirement == BossUnlockRequirement.WeaponCategoryCount)
        {
            WeaponCategory weaponCategory;
            Utils.TryConvert<WeaponCategory>(unlockID, out weaponCategory);
            // This counts the weapons in the category named by unlockID; for example, unlockCount
            // 2 needs at least 2 of them.
            if (Singleton<WeaponModel>.instance.GetWeaponCategoryCount(weaponCategory) >= unlockCount)
            {
                bossState = BossState.Unlocked;
            }
        }
        else if (unlockRequirement == BossUnlockRequirement.Level)
        {
            // Player level is compared inclusively, so level 10 meets a requirement of 10.
            if (Singleton<PlayerModel>.instance.level >= unlockCount)
            {
                bossState = BossState.Unlocked;
            }
        }
        else if (unlockRequirement == BossUnlockRequirement.BossTrophy)
        {
            // The boss trophy total is also compared inclusively with unlockCount.
            if (Singleton<PlayerModel>.instance.bossTrophies >= unlockCount)
            {
                bossState = BossState.Unlocked;
            }
        }
    }

    /// <summary>
    /// Only Unlocked or None move to Defeated; a Locked boss stays Locked here.
    /// </summary>
    public void SetBossStateDefeated()
    {
        if (bossState == BossState.Unlocked || bossState == BossState.None)
        {
            bossState = BossState.Defeated;
        }
    }

    /// <summary>
    /// Sets Unlocked from any state, including Locked and Defeated.
    /// </summary>
    public void SetBossStateUndefeated() {
        bossState = BossState.Unlocked;
    }

    /// <summary>
    /// Sets Defeated with no check of the current state, unlike SetBossStateDefeated, so it also
    /// changes a Locked boss.
    /// </summary>
    public void DONT_USE_YOU_USE_YOU_DIE()
    {
        bossState = BossState.Defeated;
    }

    /// <summary>
    /// Writes one appearance field by category. iCustomization is cast to the enum without a range
    /// check, and a category not listed changes nothing.
    /// </summary>
    public void SetCustomization(BossCustomizationCategory iCategory, int iCustomization)
    {
        switch (iCategory)
        {
            case (BossCustomizationCategory.Beard):
                beardID = (BeardID)iCustomization;
                break;
            case (BossCustomizationCategory.Clothes):
                clothingID = (ClothingID)iCustomization;
                break;
            case (BossCustomizationCategory.Eye):
                eyeID = (EyeID)iCustomization;
                break;
            case (BossCustomizationCategory.Glasses):
                glassesID = (GlassesID)iCustomization;
                break;
            case (BossCustomizationCategory.Hair):
                hairID = (HairID)iCustomization;
                break;
            case (BossCustomizationCategory.Hat):
                hatID = (HatID)iCustomization;
                break;
            case (BossCustomizationCategory.Mouth):
                mouthID = (MouthID)iCustomization;
                break;
            case (BossCustomizationCategory.Shoe):
                shoeID = (ShoeID)iCustomization;
                break;
            case (BossCustomizationCategory.Skin):
                skinID = (SkinID)iCustomization;
                break;
            case (BossCustomizationCategory.Nose):
                noseID = (NoseID)iCustomization;
                // The face blemish follows the nose: setting a nose also replaces faceBlemishID
                // with the one BossCustomizationModel returns for the same value.
                this.faceBlemishID = Singleton<BossCustomizationModel>.instance.GetFaceBlemish(iCustomization);
                break;
        }
    }

    /// <summary>
    /// Accepts values from 1 up to the number of BossVoiceID names. For example, with 4 names, 0
    /// and 5 are ignored, while 1 through 4 are cast and stored through the enum overload.
    /// </summary>
    public void SetVoice(int iVoice)
    {
        if (iVoice < 1 || iVoice > Enum.GetNames(typeof(BossVoiceID)).Length)
        {
            return;
        }

        BossVoiceID bossVoiceID = (BossVoiceID)iVoice;
        SetVoice(bossVoiceID);
    }

    public void SetVoice(BossVoiceID iVoice)
    {
        bossVoiceID = iVoice;
    }

    /// <summary>
    /// Reads one appearance field as an int, the reverse of SetCustomization. A category not listed
    /// returns -1, and faceBlemishID cannot be read through this method.
    /// </summary>
    public int GetCustomization(BossCustomizationCategory iCategory)
    {
        int lCustomization = -1;

        switch (iCategory)
        {
            case (BossCustomizationCategory.Beard):
                lCustomization = (int)beardID;
                break;
            case (BossCustomizationCategory.Clothes):
                lCustomization = (int)clothingID;
                break;
            case (BossCustomizationCategory.Eye):
                lCustomization = (int)eyeID;
                break;
            case (BossCustomizationCategory.Glasses):
                lCustomization = (int)glassesID;
                break;
            case (BossCustomizationCategory.Hair):
                lCustomization = (int)hairID;
                break;
            case (BossCustomizationCategory.Hat):
                lCustomization = (int)hatID;
                break;
            case (BossCustomizationCategory.Mouth):
                lCustomization = (int)mouthID;
                break;
            case (BossCustomizationCategory.Nose):
                lCustomization = (int)noseID;
                break;
            case (BossCustomizationCategory.Shoe):
                lCustomization = (int)shoeID;
                break;
            case (BossCustomizationCategory.Skin):
                lCustomization = (int)skinID;
                break;
        }

        return lCustomization;
    }

    public void SetName(string iName)
    {
        this.bossName = iName;
    }

    /// <summary>
    /// Despite its name, this returns only true or false. The result is true when the boss ID, the
    /// voice and every appearance ID, face blemish included, all match. Name, unlock rule, state
    /// and rewards are ignored, and null gives false.
    /// </summary>
    public bool CompareTo(BossInfo iBossInfo)
    {
        if (iBossInfo == null)
        {
            return false;
        }

        bool lSame = true;

        if (bossID != iBossInfo.bossID)
        {
            lSame = false;
        }
        // Once a field differs, lSame is false and every later check is skipped by its lSame test.
        if (lSame && skinID != iBossInfo.skinID)
        {
            lSame = false;
        }
        if (lSame && clothingID != iBossInfo.clothingID)
        {
            lSame = false;
        }
        if (lSame && shoeID != iBossInfo.shoeID)
        {
            lSame = false;
        }
        if (lSame && beardID != iBossInfo.beardID)
        {
            lSame = false;
        }
        if (lSame && eyeID != iBossInfo.eyeID)
        {
            lSame = false;
        }
        if (lSame && hairID != iBossInfo.hairID)
        {
            lSame = false;
        }
        if (lSame && noseID != iBossInfo.noseID)
        {
            lSame = false;
        }
        if (lSame && faceBlemishID != iBossInfo.faceBlemishID)
        {
            lSame = false;
        }
        if (lSame && hatID != iBossInfo.hatID)
        {
            lSame = false;
        }
        if (lSame && glassesID != iBossInfo.glassesID)
        {
            lSame = false;
        }
        if (lSame && mouthID != iBossInfo.mouthID)
        {
            lSame = false;
        }
        if (lSame && bossVoiceID != iBossInfo.bossVoiceID)
        {
            lSame = false;
        }

        return lSame;
    }
}
