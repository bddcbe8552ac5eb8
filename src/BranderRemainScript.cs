/*
 * A scar decal that fades out. InitRemain picks a random sprite from the regular or the easter-egg
 * list and sets the starting alpha. After that, Update lowers alpha by deltaTime / maxFadeTime
 * each frame and destroys the object at zero: starting alpha 1 with maxFadeTime 20 lasts 20
 * seconds.
 */
using System;
using UnityEngine;

public class BranderRemainScript : MonoBehaviour
{
    public tk2dSprite scarSprite;

    private readonly string[] ScarImageNames = new string[]
    {
        "BranderScarSmiley",
        "BranderScarJoe",
        "BranderScarMoney",
        "BranderScarLOL",
        "BranderScarExclamationMark",
        "BranderScarHeart"
    };

    private readonly string[] EasterEggImageNames = new string[]
    {
        "BranderScarNoob",
        "BranderScarRip",
        "BranderScarRekt"
    };

    private float initializeTime;

    public float maxFadeTime = 20f;

    private float currentAlpha;

    private void Update()
    {
        // An initializeTime of 0 means InitRemain has not run, so nothing fades yet.
        if (this.initializeTime != 0f)
        {
            float num = Time.deltaTime / this.maxFadeTime;
            this.currentAlpha -= num;
            if (this.currentAlpha <= 0f)
            {
                // Destroy takes effect at the end of the frame, so the color is still written once
                // more below.
                UnityEngine.Object.Destroy(base.gameObject);
            }
            Color color = this.scarSprite.color;
            color.a = this.currentAlpha;
            this.scarSprite.color = color;
        }
    }

    public void InitRemain(float alpha, bool isEasterEgg = false)
    {
        string spriteName;
        if (isEasterEgg)
        {
            spriteName = this.EasterEggImageNames[UnityEngine.Random.Range(0, this.EasterEggImageNames.Length)];
        }
        else
        {
            spriteName = this.ScarImageNames[UnityEngine.Random.Range(0, this.ScarImageNames.Length)];
        }
        this.scarSprite.SetSprite(spriteName);
        this.currentAlpha = alpha;
        Color color = this.scarSprite.color;
        color.a = this.currentAlpha;
        this.scarSprite.color = color;
        this.initializeTime = Time.time;
    }
}
