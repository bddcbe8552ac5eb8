/*
 * A projectile that may swap to an alternate sprite by comparing a random roll against increasing
 * thresholds, with a smaller roll range at level 0. One spawn in fifty is double size.
 */
using UnityEngine;

public class ThumbtackWeaponScript : ProjectileWeaponScript
{
    protected override void SetAlternateImage()
    {
        if (alternateImageSprite == null || alternateImageNames == null || alternateImagePercentage == null || alternateImageMultiplier == null)
            return;

        // The first entry whose threshold exceeds the roll wins. For example, thresholds [0.3,
        // 0.6, 1.0] and a roll of 0.35 give index 1. At level 0 the roll stays below 0.4, so
        // entries after the first threshold of at least 0.4 cannot be chosen.
        float maxValue = 1;
        if (weaponLevel == 0)
        {
            maxValue = 0.4f;
        }

        float randomValue = Random.Range(0, maxValue);
        for (int i = 0; i < alternateImagePercentage.Length; i++)
        {
            if (randomValue < alternateImagePercentage[i] && i < alternateImageNames.Length)
            {
                // The original sprite id is stored before the swap.
                originalImageIndex = alternateImageSprite.spriteId;
                alternateImageSprite.SetSprite(alternateImageNames[i]);
                alternateImageIndex = i;
                break;
            }
        }
    }

    public override void InitWeapon(int weaponLevel)
    {
        
        // The else branch resets the scale, so a doubled size does not carry over if the same
        // object is initialized again.
        if (UnityEngine.Random.value < 0.02f)
        {
            gameObject.transform.localScale = new Vector3(2, 2, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        
        base.InitWeapon(weaponLevel);
    }
}
