/*
 * Runs a stick-fighter projectile. It drops in, faces the nearest boss, idles after landing on a
 * wall, then dashes at the boss's body or head, clings on to hit it repeatedly, and finally flies
 * off screen. Each stage is a coroutine started by name: InitWeapon starts ForceStart, CollideWall
 * starts IdleAnimation, IdleAnimation starts TowardAnimation, and a boss hit swaps TowardAnimation
 * for AttackAnimation, which ends in DestroyAnimation. The collision layer changes from wall-only
 * to boss-only when the dash begins. The hasAttached flag pairs AttachToObject with
 * DetachFromParent, so the collider and rigidbody are switched once each way.
 */
using UnityEngine;
using System.Collections;

public class StickFighterWeaponScript : LWFWeaponScript
{
    protected static int NUM_OF_ATTACK_SOUNDS = 3;
    /// <summary>
    /// Shared by every stick fighter as a ring of three slots. TryPlayAttackSound starts a sound
    /// only in the slot at attackASindex, and only while that slot is null.
    /// </summary>
    protected static AudioSource[] allAttackAS = new AudioSource[NUM_OF_ATTACK_SOUNDS];
    protected static int attackASindex = 0;

    public GameObject hitPS;

    /// <summary>
    /// Set by AttachToObject and cleared by DetachFromParent, so repeated attach or detach calls do
    /// nothing.
    /// </summary>
    protected bool hasAttached = false;
    protected Rigidbody rigidbody;

    public StickFighterAnimations defaultAnimation
    {
        get { return GetEnum(lwfSprite.defaultAnimation); }
    }

    public StickFighterAnimations currentAnimation
    {
        get { return GetEnum(lwfSprite.currentAnimation); }
    }

    /// <summary>
    /// Maps an LWF animation name to the enum and gives None for null or empty names. Enum.Parse
    /// throws for a name that is not in the enum.
    /// </summary>
    protected StickFighterAnimations GetEnum(string enumString)
    {
        StickFighterAnimations result = StickFighterAnimations.None;
        if (string.IsNullOrEmpty(enumString))
            return result;

        object enumResult = System.Enum.Parse(typeof(StickFighterAnimations), enumString);
        if (enumResult != null)
            return (StickFighterAnimations)enumResult;

        return result;
    }

    protected override void Awake()
    {
        base.Awake();
        // Cached here because AttachToObject and DetachFromParent toggle isKinematic on it.
        rigidbody = this.GetComponent<Rigidbody>();
    }

    // Do not want it to play in the wrong state
    protected override void Start()
    {
    }

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        hasAttached = false;
        // While dropping, the fighter collides only with walls; TowardAnimation switches it to the
        // boss-only layer.
        gameObject.layer = LayerMask.NameToLayer("OnlyCollideWall");

        BossScript targetBossScript = Singleton<BossController>.instance.GetClosestBoss(this.transform.position);

        if (targetBossScript != null)
        {
            int dir = 1;
            // dir is -1 when the boss is level with or to the right of the fighter. For example,
            // boss x = 4 and fighter x = 1 give 3 >= 0, so scale.x becomes -|scale.x|.
            if (((Component)targetBossScript.body).transform.position.x - this.transform.position.x >= 0)
                dir = -1;
            else
                dir = 1;

            Vector3 scale = this.transform.localScale;
            scale.x = Mathf.Abs(scale.x) * dir;
            this.transform.localScale = scale;
        }

        // r is drawn from [0, 0.1] and passed for the three colour channels, with alpha 1 and the
        // last four arguments 0, so each spawned fighter is tinted slightly differently.
        float r = Random.Range(0f, 0.1f);
        LWF.ColorTransform ct = new LWF.ColorTransform(r, r, r, 1f, 0f, 0f, 0f, 0f);
        lwfSprite.lwf.rootMovie.SetColorTransform(ct);

        lwfSprite.SetDefaultAnimation(StickFighterAnimations.Idle_1);
        lwfSprite.PlayAnimation(StickFighterAnimations.Drop);

        // Fallback for a fighter that never lands on a wall: if it is still playing Drop after 3
        // seconds, ForceStart begins the dash anyway.
        StartCoroutine("ForceStart");
    }

    /// <summary>
    /// Left empty and without a base call, so finished animations trigger nothing; the coroutines
    /// drive every change of state.
    /// </summary>
    protected override void AnimationCompleteHandler(string animation)
    {
    }

    public override void DestroyWeapon()
    {

        // Detaches first so the fighter leaves the boss part's hierarchy and gets its physics back
        // before the base destroy runs.
        if (!isDestroyed)
        {
            DetachFromParent();
        }
        base.DestroyWeapon();
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        // Only Body and Head parts count; any other part returns false without reaching the base
        // cooldown or damage.
        if (bodyPart == null || (bodyPart.bodyPartType != BodyPartType.Body && bodyPart.bodyPartType != BodyPartType.Head))
            return false;

        bool attacked = base.AttackBoss(bodyPart, position);
        if (attacked)
        {
            // Stopping the dash here is what keeps TowardAnimation from reaching its own
            // DestroyWeapon call after a hit.
            StopCoroutine("TowardAnimation");
            StartCoroutine("AttackAnimation", bodyPart);
            AttachToObject(bodyPart.gameObject);
            ResetDestroyTimer();
        }
        return attacked;
    }

    protected override bool CollideWall(Collider wall, Vector3 position)
    {
        bool collided = base.CollideWall(wall, position);
        if (collided)
        {
            // Landing on a wall starts an idle pause, which then leads into the dash.
            StartCoroutine("IdleAnimation");
        }
        return collided;
    }

    protected IEnumerator ForceStart()
    {
        yield return new WaitForSeconds(3);
        if (currentAnimation == StickFighterAnimations.Drop)
            StartCoroutine("TowardAnimation");
    }

    /// <summary>
    /// Picks one of five idle loops in bands of 0.2 (for example, 0.45 gives Idle_3), holds it for
    /// 1 to 3 seconds, then dashes.
    /// </summary>
    protected IEnumerator IdleAnimation()
    {
        StickFighterAnimations idleAnim = StickFighterAnimations.Idle_1;
        float randomValue = Random.value;
        if (randomValue < .2f)
        {
            idleAnim = StickFighterAnimations.Idle_1;
        }
        else if (randomValue < .4f)
        {
            idleAnim = StickFighterAnimations.Idle_2;
        }
        else if (randomValue < .6f)
        {
            idleAnim = StickFighterAnimations.Idle_3;
        }
        else if (randomValue < .8f)
        {
            idleAnim = StickFighterAnimations.Idle_4;
        }
        else
        {
            idleAnim = StickFighterAnimations.Idle_5;
        }

        lwfSprite.PlayAnimation(idleAnim, LWFAnimationClipType.Loop);

        yield return new WaitForSeconds(Random.Range(1f, 3f));

        StartCoroutine("TowardAnimation");
    }

    protected IEnumerator TowardAnimation()
    {
        BossScript boss = Singleton<BossController>.instance.GetClosestBoss(this.transform.position);
        // With no boss left, the fighter skips the dash and flies away.
        if (boss == null)
        {
            StartCoroutine("DestroyAnimation");
            yield break;
        }

        // Aims at the body or the head with even odds, jitters y by up to ±0.5, and copies the
        // fighter's own z so the direction lies in its plane.
        Vector3 targetPos = Random.value < .5f ? ((Component)boss.body).transform.position : ((Component)boss.head).transform.position;
        targetPos.y += Random.Range(-.5f, .5f);
        targetPos.z = this.transform.position.z;
        Vector3 targetDirection = targetPos - this.transform.position;

        int direction = 1;
        // Uses the same facing rule as InitWeapon, applied to the chosen target.
        if (targetDirection.x >= 0)
            direction = -1;
        else
            direction = 1;

        Vector3 newScale = this.transform.localScale;
        newScale.x = Mathf.Abs(newScale.x) * direction;
        this.transform.localScale = newScale;


        StickFighterAnimations anim = StickFighterAnimations.Toward_1;
        float randomValue = Random.value;
        if (randomValue < .2f)
        {
            anim = StickFighterAnimations.Toward_1;
        }
        else if (randomValue < .4f)
        {
            anim = StickFighterAnimations.Toward_2;
        }
        else if (randomValue < .6f)
        {
            anim = StickFighterAnimations.Toward_3;
        }
        else if (randomValue < .8f)
        {
            anim = StickFighterAnimations.Toward_4;
        }
        else
        {
            anim = StickFighterAnimations.Toward_5;
        }

        lwfSprite.PlayAnimation(anim);

        // Switches to the boss-only layer so the dash can register boss hits.
        gameObject.layer = LayerMask.NameToLayer("OnlyCollideBoss");

        LayerMask wallMask = 1 << LayerMask.NameToLayer("Wall");

        RaycastHit hitInfo;
        // Casts up to 100 units toward the target against walls only. On a hit, it lerps over 0.5
        // s to 3 units beyond the hit point; for example, a wall hit at (8,0,0) heading along +x
        // ends at (11,0,0). Without a wall hit, the fighter does not move.
        if (Physics.Raycast(this.transform.position, targetDirection, out hitInfo, 100, wallMask))
        {
            Vector3 startPos = this.transform.position;
            Vector3 endPos = hitInfo.point + targetDirection.normalized * 3f;
            float duration = 0.5f;
            float startTime = Time.time;
            float endTime = startTime + duration;

            while (Time.time < endTime)
            {
                this.transform.position = Vector3.Lerp(startPos, endPos, (Time.time - startTime) / duration);
                yield return null;
            }
        }


        yield return null;

        // Reached only when no boss hit stopped this coroutine during the dash.
        DestroyWeapon();
    }

    protected IEnumerator AttackAnimation(BodyPart bodyPart)
    {
        // Picks one of three looping attack clips by thirds of a random value.
        StickFighterAnimations anim = StickFighterAnimations.AttackLoop_1;
        float randomValue = Random.value;
        if (randomValue < .33f)
        {
            anim = StickFighterAnimations.AttackLoop_1;
        }
        else if (randomValue < .66f)
        {
            anim = StickFighterAnimations.AttackLoop_2;
        }
        else
        {
            anim = StickFighterAnimations.AttackLoop_3;
        }
        lwfSprite.PlayAnimation(anim, LWFAnimationClipType.Loop);

        // Push direction from the fighter to the part with z zeroed. As a VelocityChange, it adds
        // at most 1 unit of speed per tick.
        Vector3 forceDirection = (bodyPart.transform.position - this.transform.position).normalized;
        forceDirection.z = 0;
        forceDirection *= 1;
        // For 5 seconds, every 0.5 s: 1 damage, a try at a sound, a hit particle and a push. That
        // makes about ten ticks.
        float attackTime = Time.time + 5;
        while (Time.time < attackTime)
        {
            SendBossDamage(bodyPart, 1, 1, BossActionStateID.Ouch);
            // Plays a random boss-collision clip, but only if the current ring slot is free.
            TryPlayAttackSound(collideBossSounds[Random.Range(0, collideBossSounds.Length)]);
            Singleton<StageController>.instance.CreateManagedPS(hitPS, this.transform.position, Quaternion.identity);
            bodyPart.rigidbody.AddForce(forceDirection, ForceMode.VelocityChange);
            yield return new WaitForSeconds(0.5f);
        }


        yield return null;

        StartCoroutine("DestroyAnimation");
    }

    protected IEnumerator DestroyAnimation()
    {
        float duration = 1;
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 startPos = this.transform.position;
        Vector3 endPos = this.transform.position;

        // Half the width of the orthographic view plus a margin of 3. For example, aspect 1.5 and
        // size 5 give 10.5.
        float screenWidth = Camera.main.aspect * Camera.main.orthographicSize + 3;

        // The sign of local x, read before detaching, picks which edge to fly toward.
        endPos.x = this.transform.localPosition.x > 0 ? screenWidth : -screenWidth;

        // y follows a simple arc that starts at 30 units per second upward and loses 10 per second
        // each step, while x lerps to the screen edge over 1 second.
        float upwardVelocity = 30;
        float gravity = -10;

        // Detaches before moving so the path is in world space and no longer follows the boss
        // part.
        DetachFromParent();

        StickFighterAnimations anim = StickFighterAnimations.Away_1;
        float randomValue = Random.value;
        if (randomValue < .2f)
        {
            anim = StickFighterAnimations.Away_1;
        }
        else if (randomValue < .4f)
        {
            anim = StickFighterAnimations.Away_2;
        }
        else if (randomValue < .6f)
        {
            anim = StickFighterAnimations.Away_3;
        }
        else if (randomValue < .8f)
        {
            anim = StickFighterAnimations.Away_4;
        }
        else
        {
            anim = StickFighterAnimations.Away_5;
        }

        lwfSprite.PlayAnimation(anim);

        while (Time.time < endTime)
        {
            Vector3 newPos = this.transform.position;
            newPos.x = Vector3.Lerp(startPos, endPos, (Time.time - startTime) / duration).x;
            newPos.y = newPos.y + upwardVelocity * Time.deltaTime;
            upwardVelocity += gravity * Time.deltaTime;
            this.transform.position = newPos;
            yield return new WaitForFixedUpdate();
        }

        yield return null;

        // Calls the base destroy directly because detaching was already done above.
        base.DestroyWeapon();
    }

    protected void AttachToObject(GameObject parentGO)
    {
        if (!hasAttached && parentGO != null)
        {
            hasAttached = true;

            // While attached, the fighter has no active collider and a kinematic body, so it rides
            // its parent instead of simulating.
            collider.enabled = false;
            rigidbody.isKinematic = true;

            this.transform.parent = parentGO.transform;

            Quaternion q = Quaternion.LookRotation(parentGO.transform.position - this.transform.position, Vector3.back);
            q.x = 0;
            q.y = 0;
        }
    }

    protected void DetachFromParent()
    {
        if (hasAttached)
        {
            hasAttached = false;

            collider.enabled = true;
            rigidbody.isKinematic = false;

            this.transform.parent = null;
        }
    }

    /// <summary>
    /// If the slot at attackASindex still holds a source, the call does nothing and the index
    /// stays. Otherwise the new source is stored there and the index advances, as in 0, 1, 2, 0.
    /// </summary>
    protected static void TryPlayAttackSound(AudioClip audioClip)
    {
        if (allAttackAS[attackASindex] == null)
        {
            allAttackAS[attackASindex] = AudioController.instance.PlaySound(audioClip);
            attackASindex = (attackASindex + 1) % NUM_OF_ATTACK_SOUNDS;
        }
    }
}
