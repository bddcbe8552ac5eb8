/*
 * A balloon weapon that on init takes a random colour, limited to the first baseColours entries at
 * level 0. On Stage10 it shows a frozen overlay, switches to the frozen explosion sounds and adds
 * objective progress. Its alternate-image roll also sets a matching gradient sprite on a custom
 * image for the first two alternates.
 */
using UnityEngine;

public class WaterBalloonWeaponScript : WeaponScript
{
    public int baseColours;
    public Color[] balloonColours;

    public GameObject froznImage;

    public AudioClip[] explosionSoundsNormal;
    public AudioClip[] explosionSoundsFrozen;

    public tk2dSprite customImage;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        int length = balloonColours.Length;
        // With 6 colours and baseColours 4, level 0 picks from indexes 0 to 3 and upgraded levels
        // from 0 to 5.
        if(weaponLevel == 0 && baseColours < length)
        {
            length = baseColours;
        }

        Color color = balloonColours[Random.Range(0, length)];
        alternateImageSprite.color = color;

        if(Singleton<StageController>.instance.currentStage != null && Singleton<StageController>.instance.currentStage.stageID == StageID.Stage10)
        {
            froznImage.SetActive(true);
            explosionSounds = explosionSoundsFrozen;

            Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objFrozenBalloon, 1);
        }
        else
        {
            froznImage.SetActive(false);
            explosionSounds = explosionSoundsNormal;
        }
    }

    protected override void OnRecycle()
    {
        // Sets destroyOnExplosion back to true before the base recycle runs.
        destroyOnExplosion = true;
        base.OnRecycle();
    }

    protected override void SetAlternateImage()
    {
        if(alternateImageSprite == null || alternateImageNames == null || alternateImagePercentage == null || alternateImageMultiplier == null || (alternateImageUpgradedOnly && weaponLevel == 0))
        {
            return;
        }

        ResetAlternateImage();
            
        // One roll is checked against each threshold in order and the first threshold above it
        // wins, so the values work as cumulative limits; with [0.1, 0.3], 0.05 picks 0, 0.2 picks
        // 1 and 0.5 picks nothing.
        float random = Random.value;
        for(int i = 0; i < alternateImagePercentage.Length; i++)
        {
            if(random < alternateImagePercentage[i])
            {
                // A threshold with no matching name is passed over and the search goes on to the
                // next one.
                if(i < alternateImageNames.Length)
                {
                    // Stores the current sprite ID before the swap.
                    originalImageIndex = alternateImageSprite.spriteId;
                    alternateImageSprite.SetSprite(alternateImageNames[i]);

                    if(customImage && i == 0)
                    {
                        customImage.SetSprite("WaterBalloon1_gradient");
                    }

                    if(customImage && i == 1)
                    {
                        customImage.SetSprite("WaterBalloon2_gradient");
                    }

                    alternateImageIndex = i;
                    break;
                }
            }
        }
    }
}
