/*
 * Fills a building's boss requirement display from the boss's unlock rule. SetupBuildingBossInfo
 * looks the boss up and dispatches on its requirement type to one setter per type. The
 * no-requirement setter passes true to SetCheckMarkCompleted, hides both requirement images and
 * clears the requirement text.
 */
using UnityEngine;

public class MapBuildingBossInfo : MonoBehaviour
{
    public GameObject bossHead;
    public tk2dSprite requirementImageWeapon, requirementImageHUD;
    public tk2dTextMesh requirementString;
    public tk2dSprite checkMark;

    public void SetupBuildingBossInfo(BossID bossID)
    {
        // With no info for the boss, nothing on the display is changed.
        var bossInfo = Singleton<BossModel>.instance.GetBossInfo(bossID);

        if(bossInfo != null)
        {
            //no unlock requirment
            if (bossInfo.unlockRequirement == BossUnlockRequirement.None)
            {
                SetTypeNoRequirement ();
            }

            //bought at least one specific weapon
            else if(bossInfo.unlockRequirement == BossUnlockRequirement.Weapon)
            {
                SetTypeWeaponRequired (bossInfo.unlockID);
            }
            //bought a set amount of weapons
            else if(bossInfo.unlockRequirement == BossUnlockRequirement.WeaponCount)
            {
                SetTypeWeaponCountRequired (bossInfo.unlockCount);
            }
            //bought a set amount of a specific weapon category
            else if(bossInfo.unlockRequirement == BossUnlockRequirement.WeaponCategoryCount)
            {
                // WeaponCategoryCount uses both unlockID, read as a category name, and
                // unlockCount. Weapon uses only the ID, and the other counted types use only the
                // count.
                SetTypeWeaponCategoryCountRequired (bossInfo.unlockID, bossInfo.unlockCount);
            }
            //player is of a specified level
            else if(bossInfo.unlockRequirement == BossUnlockRequirement.Level)
            {
                SetTypeLevelRequired (bossInfo.unlockCount);
            }
            //beat a number of bosses
            else if(bossInfo.unlockRequirement == BossUnlockRequirement.BossTrophy)
            {
                SetTypeBossTrophyRequired (bossInfo.unlockCount);
            }
        }
    }

    private void SetTypeNoRequirement()
    {
        SetCheckMarkCompleted (true);

        requirementImageWeapon.gameObject.SetActive (false);
        requirementImageHUD.gameObject.SetActive (false);
        requirementString.text = "";
    }

    private void SetTypeWeaponRequired(string requiredWeapon)
    {
        // Enum.Parse here is case-sensitive and throws ArgumentException when the string names no
        // WeaponID member, so unlockID must hold an exact member name.
        var weaponID = (WeaponID)System.Enum.Parse (typeof (WeaponID), requiredWeapon);

    }

    private void SetTypeWeaponCountRequired(int requiredWeaponNum)
    {
    }

    private void SetTypeWeaponCategoryCountRequired(string requiredWeaponCategory, int count)
    {
        // The same parsing rule applies: unlockID must exactly name a WeaponCategory member, or
        // Enum.Parse throws.
        var weaponCategory = (WeaponCategory)System.Enum.Parse (typeof (WeaponCategory), requiredWeaponCategory);
    }

    private void SetTypeLevelRequired(int requiredLevel)
    {
    }

    private void SetTypeBossTrophyRequired(int bossTrophyRequired)
    {
    }

    private void SetCheckMarkCompleted(bool completed)
    {
    }
}
