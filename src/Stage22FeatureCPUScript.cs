/*
 * Runs a repeating heat cycle on the CPU animation, chained through Invoke. Idle waits
 * heatUpDuration and calls Heatup, which plays the start clip and calls Heated 0.5 s later. Heated
 * loops the heat clip with a sound for heatUpDuration, then Cooldown plays the end clip and
 * returns to Idle 0.5 s later. While heated, a body part staying in the trigger damages the boss
 * at most once per damageInterval. Each step schedules the next only when cpuAnim is set.
 */
using UnityEngine;

public class Stage22FeatureCPUScript : StageFeatureScript {
    
    public LWFSprite cpuAnim;
    public float heatUpDuration;
    public float timeTilHeat;
    public tk2dSprite heat;

    bool heated;
    float heatTime;
    
    public float totalDamage;
    public float iDamageAmount;
    public float iCoinPerHit;
    public WoundID iWoundID;
    public WeaponID iWeaponID;
    public BodyPart iBodyPart;
    public BossActionStateID iActionStateID;
    float damageTimer;
    public AudioClip[] cpuSounds;

    public float damageInterval = 0.5f;

    void Awake()
    {
        // Starting from Idle puts the first heat-up heatUpDuration seconds after Awake.
        Idle();
        // The red overlay starts fully transparent; Update sets its alpha from then on.
        heat.color = new Color(1f, 0f, 0f, 0f);
        heat.gameObject.SetActive(true);
    }

    protected override void OnFeatureUnlocked()
    {
        base.OnFeatureUnlocked();
        // Cancels every pending cycle step so unlocking does not start a second cycle.
        CancelInvoke("Heatup");
        CancelInvoke("Heated");
        CancelInvoke("Cooldown");
        CancelInvoke("Idle");
        Heatup();
    }

    void Update()
    {
        // While heated and heatTime is at most 1, each frame randomly either subtracts deltaTime
        // or adds 1.5 times deltaTime, so the glow climbs with a flicker. Otherwise it falls
        // steadily.
        if (heated && heatTime <= 1f)
        {
            heatTime += Random.Range(0, 2) != 0 ? -Time.deltaTime : Time.deltaTime * 1.5f;
        }
        else
        {
            heatTime -= Time.deltaTime;
        }
        // Lerp clamps its factor: heatTime 0.5 gives alpha 0.2, anything at or below 0 gives 0,
        // and anything at or above 1 gives 0.4.
        heat.color = new Color(1f, 0f, 0f, Mathf.Lerp(0f, 0.4f, heatTime));
        damageTimer += Time.deltaTime;
    }

    void Heatup()
    {
        if (cpuAnim != null)
        {
            cpuAnim.PlayAnimation("HeatStart", LWFAnimationClipType.PlayOnce, 0);
            Invoke("Heated", 0.5f);

            heated = true;
            heatTime = 0f;
        }
    }

    void Heated()
    {
        if (cpuAnim != null)
        {
            cpuAnim.PlayAnimation("HeatLoop", LWFAnimationClipType.Loop, 0);
            AudioController.instance.PlaySound(cpuSounds, transform.position);
            Invoke("Cooldown", heatUpDuration);
        }
    }

    void Cooldown()
    {
        if (cpuAnim != null)
        {
            cpuAnim.PlayAnimation("HeatEnd", LWFAnimationClipType.PlayOnce, 0);
            Invoke("Idle", 0.5f);
            heated = false;
            // Starting at 1 makes the overlay fade from full strength to nothing over about one
            // second.
            heatTime = 1f;
        }
    }

    void Idle()
    {
        if (cpuAnim != null)
        {
            cpuAnim.PlayAnimation("Idle", LWFAnimationClipType.Loop, 0);
            Invoke("Heatup", heatUpDuration);
        }
    }

    void OnTriggerStay(Collider collision)
    {
        // All three conditions must hold, and the timer is reset before attacking so a body part
        // resting in the trigger hits once per damageInterval.
        if (collision.gameObject.tag == GameConstants.TAG_BODY_PART && damageTimer > damageInterval && heated)
        {
            damageTimer = 0f;
            BodyPart bodyPart = collision.gameObject.GetComponent<BodyPart>();
            bodyPart.bossScript.AttackBoss(iDamageAmount, iCoinPerHit, iWoundID, iWeaponID, bodyPart, iActionStateID);
        }
    }
}
