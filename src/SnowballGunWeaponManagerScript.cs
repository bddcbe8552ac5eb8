/*
 * Manages the snowball gun in single-player. It cycles a wheel sprite between two frames and
 * counts the snowball hits the weapon reports. Past a threshold it swaps the local boss for a
 * snowman special boss, placed at the head's position and carrying over the boss info, owner, HP
 * and last kill time. Bosses are reset after a delay, when the menu button is pressed while the
 * boss tab is on, or when the boss tab is toggled.
 */
using System.Collections;
using UnityEngine;


public class SnowballGunWeaponManagerScript : GunWeaponManager
{
    public int hitsBeforeBecomingSnowman = 10;
    public float resetBossTimeFromSnowman = 60f;
    private int hitCount = 0;
    public tk2dSprite wheelSprite;
    /// <summary>
    /// Frame names for the wheel; totalFrames is taken from the length of this array.
    /// </summary>
    private string[] wheelSpriteNames = new string[2] { "SnowballGunClip1", "SnowballGunClip2" };
    private int totalFrames;
    private int frame;
    private float wheelSpriteFrameLength = 0.2f;


    void Start()
    {
        // Both HUD handlers are subscribed here and removed in OnDestroy.
        Singleton<HUD>.instance.menuButton.OnClick += MenuResetBoss;
        Singleton<HUD>.instance.bossTab.OnToggle += BossTabReset;
        totalFrames = wheelSpriteNames.Length;
        frame = 0;

        // Started by name, so StopCoroutine would have to be given the same name to stop it.
        StartCoroutine("AnimateWheel");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The HUD may already be gone during scene teardown or on quit.
        if (Singleton<HUD>.instance != null)
        {
            Singleton<HUD>.instance.menuButton.OnClick -= MenuResetBoss;
            Singleton<HUD>.instance.bossTab.OnToggle -= BossTabReset;
        }
    }

    IEnumerator AnimateWheel()
    {
        while(true)
        {
            // Shows the current frame, then wraps the index back to 0 after the last one, at one
            // frame every 0.2 seconds.
            wheelSprite.SetSprite(wheelSpriteNames[frame]);
            frame ++;
            if(frame >= totalFrames)
            {
                frame = 0;
            }
            yield return new WaitForSeconds(wheelSpriteFrameLength);
        }
    }
    public void AddHitCount()
    {
        // With more than one player, hits are not counted at all.
        if (MultiplayerController.instance.playerCount > 1)
        {
            return;
        }
        hitCount++;
        // The test is strictly greater, so with the default of 10 the 11th hit triggers the swap.
        // The count then restarts, and ResetBoss is scheduled after resetBossTimeFromSnowman
        // seconds (60 by default).
        if (hitCount > hitsBeforeBecomingSnowman)
        {
            ChangeBossToSnowman();
            hitCount = 0;
            Invoke("ResetBoss", resetBossTimeFromSnowman);
        }
    }

    void ChangeBossToSnowman()
    {
        BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
        if (boss == null || MultiplayerController.instance.playerCount > 1)
        {
            return;
        }
        // The existing boss is removed first. Its owner, HP and last kill time are then read from
        // the same reference and carried over to the snowman.
        Singleton<BossController>.instance.RemoveBoss(boss);
        string ownerPlayerID = boss.ownerPlayerID;
        float hp = boss.currentHP;
        float lastKillTime = boss.lastKillTime;

        Singleton<BossController>.instance.SpawnSpecialBoss(BossSpecialType.SNOWMAN, boss.currentBossInfo, ownerPlayerID, boss.head.transform.position, hp, lastKillTime);
        Invoke("ResetBossCustomization", resetBossTimeFromSnowman);
    }

    void MenuResetBoss()
    {
        // The menu button resets bosses only while the boss tab is on.
        if (Singleton<HUD>.instance.bossTab.IsOn)
        {
            Singleton<BossController>.instance.ResetAllBosses();
        }
    }

    void BossTabReset(tk2dUIToggleButton toggle)
    {
        ResetBoss();
    }

    void ResetBoss()
    {
        // Resets go through only when playerCount is at most 1.
        if (MultiplayerController.instance.playerCount <= 1)
        {
            Singleton<BossController>.instance.ResetAllBosses();
        }
    }
}
