/*
 * An airborne weapon descends to its hover height, weaves side to side on a sine path between
 * horizontal bounds, and runs an attack after each wait of 5 to 10 seconds. Once its timer runs
 * out it flies up and destroys itself. Level 0 only uses the laser, while higher levels pick laser
 * or tractor beam with even odds. The collider is enabled only while an attack is active.
 * OnTriggerEnter then damages body parts under the laser, or, under the tractor beam, lifts one
 * boss head for two zaps and swallows flu weapons. The destroying flag, set in Update, stops new
 * attacks and cuts the tractor coroutines short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UFOWeaponScript : WeaponScript
{
    public List<ParticleSystem> laserLoopPS;
    public ParticleSystem laserShot;
    public AudioClip laserShotSound;

    public List<ParticleSystem> tractorLoopPS;
    public Transform tractorBossHeadPosition;
    public AudioClip zapSound;

    public ParticleSystem pukePS;
    public AudioClip pukeSound;

    /// <summary>
    /// In world units: the UFO hovers 3.5 up and turns at x = ±7.
    /// </summary>
    private float hoverHeight = 3.5f;
    private float horizontalBound = 7f;
    private float sineVariance = 1f;
    private float sineSpeed = 1.35f;
    private float horizontalSpeed = 2f;
    private float laserCoolDown = 0.25f;

    private float autoDestroyTimer;
    private bool destroying;
    private bool doingLaserAttack;
    private bool doingTractorAttack;
    private bool tractorCapturedBoss;
    private float laserCoolDownTimer;
    private bool eatingFlu;

    private void Start()
    {
        // Starts at twice the hover height, so MoveIn drops it from 7 to 3.5 in one second with
        // the defaults.
        transform.position = new Vector3(transform.position.x, hoverHeight * 2f, transform.position.z);
        // Leaves 10 seconds before autoDestroyTime; with 30 it starts MoveOut after 20 seconds.
        autoDestroyTimer = autoDestroyTime - 10f;
        StartCoroutine(MoveIn());
        StartCoroutine(WaitAndAttack());
        // The collider stays off until an attack's wind-up ends.
        collider.enabled = false;
    }

    private void Update()
    {
        if(!destroying)
        {
            autoDestroyTimer -= Time.deltaTime;
            if(autoDestroyTimer <= 0f)
            {
                destroying = true;
                StartCoroutine(MoveOut());
            }

            // The cooldown keeps falling below zero; any value at or below zero lets the next
            // laser hit through.
            laserCoolDownTimer -= Time.deltaTime;
        }
    }

    private IEnumerator WaitAndAttack()
    {
        // Each attack coroutine starts a new WaitAndAttack when it ends, so attacks loop until
        // destroying is true when a wait finishes.
        yield return new WaitForSeconds(Random.Range(5f, 10f));
        if(!destroying)
        {
            if(weaponLevel < 1)
            {
                StartCoroutine(DoLaserAttack());
            }
            else
            {
                if(Random.value < 0.5f)
                {
                    StartCoroutine(DoTractorAttack());
                }
                else
                {
                    StartCoroutine(DoLaserAttack());
                }
            }
        }
    }

    private IEnumerator DoLaserAttack()
    {
        foreach(ParticleSystem ps in laserLoopPS)
        {
            ps.Play();
        }

        // One second of wind-up with effects but no damage, then 12.5 seconds when hits count.
        yield return new WaitForSeconds(1f);
        collider.enabled = true;
        doingLaserAttack = true;

        yield return new WaitForSeconds(12.5f);
        collider.enabled = false;
        doingLaserAttack = false;

        foreach(ParticleSystem ps in laserLoopPS)
        {
            ps.Stop();
        }

        StartCoroutine(WaitAndAttack());
    }

    private IEnumerator DoTractorAttack()
    {
        foreach(ParticleSystem ps in tractorLoopPS)
        {
            ps.Play();
        }

        // 1.8 seconds of wind-up, then a 7.5-second window for capturing.
        yield return new WaitForSeconds(1.8f);
        collider.enabled = true;
        doingTractorAttack = true;

        yield return new WaitForSeconds(7.5f);
        collider.enabled = false;
        doingTractorAttack = false;

        foreach(ParticleSystem ps in tractorLoopPS)
        {
            ps.Stop();
        }

        StartCoroutine(WaitAndAttack());
    }

    private void OnTriggerEnter(Collider iCollider)
    {
        if(doingLaserAttack)
        {
            // A laser hit fires only when a part enters the trigger, and at most once every 0.25
            // seconds.
            if(laserCoolDownTimer <= 0f && iCollider.tag == "BodyPart")
            {
                AttackBoss(iCollider.gameObject.GetComponent<BodyPart>(), iCollider.gameObject.transform.position);
                AudioController.instance.PlaySound(laserShotSound, transform.position, 1f);
                laserShot.Emit(Random.Range(5, 8));
                laserCoolDownTimer = laserCoolDown;
            }
        }
        else if(doingTractorAttack)
        {
            // Only one boss is captured at a time; DoBossTractorAttack clears the flag when it
            // finishes.
            if(!tractorCapturedBoss && iCollider.tag == "BodyPart")
            {
                tractorCapturedBoss = true;
                BossScript capturedBoss = iCollider.gameObject.GetComponent<BodyPart>().bossScript;
                StartCoroutine(DoBossTractorAttack(capturedBoss.head, capturedBoss));
            }
            else if(!eatingFlu && iCollider.tag == "Flu")
            {
                // Turning off the flu's collider and homing script stops it from acting while it
                // is pulled in; eatingFlu blocks another swallow until two seconds after the puke.
                HomingWeaponScript weapon = iCollider.GetComponent<HomingWeaponScript>();
                weapon.gameObject.GetComponent<Collider>().enabled = false;
                weapon.enabled = false;
                StartCoroutine(EatFlu(weapon.gameObject));
            }
        }
    }

    private IEnumerator EatFlu(GameObject fluGO)
    {
        eatingFlu = true;
        float tractTime = 0.5f;
        float tractTimer = 0f;
        Vector3 startPos = fluGO.transform.position;
        while(!destroying && tractTimer < tractTime)
        {
            // Moves in a straight line over 0.5 seconds toward the anchor, which is re-read each
            // frame so it tracks the moving UFO.
            float percent = tractTimer / tractTime;
            Vector3 diff = tractorBossHeadPosition.position - startPos;
            fluGO.transform.position = startPos + percent * diff;
            tractTimer += Time.deltaTime;

            yield return null;
        }

        // The flu is destroyed and counted even when destroying ended the pull early.
        Destroy(fluGO);
        Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objWarOfTheWorlds, 1);
        pukePS.Play();
        AudioController.instance.PlaySound(pukeSound, gameObject, 1f);

        yield return new WaitForSeconds(2f);
        eatingFlu = false;
    }

    private IEnumerator DoBossTractorAttack(BodyPartHead bossHead, BossScript capturedBoss)
    {
        // With dragging off and the head kinematic, physics and the player can't fight the direct
        // placement below.
        capturedBoss.DisableDragging();
        bossHead.ToggleRigidBodyKinematic(true);

        float tractTime = 0.5f;
        float tractTimer = 0f;
        Vector3 startPos = bossHead.transform.position;
        // Copies the head's z onto the anchor so the pull only changes x and y.
        tractorBossHeadPosition.position = new Vector3(tractorBossHeadPosition.position.x, tractorBossHeadPosition.position.y, bossHead.transform.position.z);
        while(!destroying && tractTimer < tractTime)
        {
            float percent = tractTimer / tractTime;
            Vector3 diff = tractorBossHeadPosition.position - startPos;
            bossHead.transform.position = startPos + percent * diff;
            tractTimer += Time.deltaTime;

            yield return null;
        }

        // The stages run pull 0.5 s, hold 0.5 s, zap and hold 0.5 s, hold 0.5 s, zap and hold 0.5
        // s, about 2.5 seconds in all; each stage is skipped once destroying is set.
        if(!destroying)
        {
            tractTime = 0.5f;
            tractTimer = 0f;
            while(!destroying && tractTimer < tractTime)
            {
                bossHead.transform.position = tractorBossHeadPosition.position;
                tractTimer += Time.deltaTime;

                yield return null;
            }
        }

        if(!destroying)
        {
            AudioController.instance.PlaySound(zapSound, null, 1f);
            capturedBoss.AttackBoss(damage[weaponLevel], coinsPerHit[weaponLevel], woundID, weaponID, bossHead, BossActionStateID.Electrocute);

            tractTime = 0.5f;
            tractTimer = 0f;
            while(!destroying && tractTimer < tractTime)
            {
                bossHead.transform.position = tractorBossHeadPosition.position;
                tractTimer += Time.deltaTime;

                yield return null;
            }
        }

        if(!destroying)
        {
            tractTime = 0.5f;
            tractTimer = 0f;
            while(!destroying && tractTimer < tractTime)
            {
                bossHead.transform.position = tractorBossHeadPosition.position;
                tractTimer += Time.deltaTime;

                yield return null;
            }
        }

        if(!destroying)
        {
            capturedBoss.AttackBoss(damage[weaponLevel], coinsPerHit[weaponLevel], woundID, weaponID, bossHead, BossActionStateID.Electrocute);
            AudioController.instance.PlaySound(zapSound, null, 1f);

            tractTime = 0.5f;
            tractTimer = 0f;
            while(!destroying && tractTimer < tractTime)
            {
                bossHead.transform.position = tractorBossHeadPosition.position;
                tractTimer += Time.deltaTime;

                yield return null;
            }
        }

        // This release runs even after an early stop, freeing the boss and closing the tractor
        // window before DoTractorAttack's 7.5 seconds are up.
        collider.enabled = false;
        doingTractorAttack = false;
        foreach(ParticleSystem ps in tractorLoopPS)
        {
            ps.Stop();
        }
        capturedBoss.EnableDragging();
        bossHead.ToggleRigidBodyKinematic(false);

        tractorCapturedBoss = false;
    }

    private IEnumerator MoveOut()
    {
        float moveTime = 6f;
        float moveTimer = 0f;

        float origHeight = hoverHeight;

        while(moveTimer < moveTime)
        {
            float percent = moveTimer / moveTime;
            // Raises hoverHeight over six seconds; MoveSideways reads it each frame, so the UFO
            // climbs while it keeps weaving.
            hoverHeight = origHeight + percent * 2f * hoverHeight;
            moveTimer += Time.deltaTime;

            yield return null;
        }

        DestroyWeapon();
    }

    private IEnumerator MoveIn()
    {
        Vector3 startPosition = transform.position;
        Vector3 endPosition = startPosition;
        endPosition.y = hoverHeight;
        Vector3 difference = endPosition - startPosition;

        float moveTime = 1f;
        float moveTimer = 0f;
        while(moveTimer < moveTime)
        {
            float percent = moveTimer / moveTime;
            transform.position = startPosition + percent * difference; 
            moveTimer += Time.deltaTime;

            yield return null;
        }

        transform.position = endPosition;
        // The first leg heads toward the centre, leftward when x > 0. The phase starts at PI,
        // where sin is 0, so y starts at the hover height without a jump.
        StartCoroutine(MoveSideways(Mathf.PI, transform.position.x > 0f));
    }

    private IEnumerator MoveSideways(float sineTimerStart, bool moveLeft)
    {
        float sineTimer = sineTimerStart;
        // Each leg ends past a bound, and a new coroutine carries the phase on in the other
        // direction, so the path stays continuous; at speed 2 with bounds of ±7, one full crossing
        // takes 7 seconds.
        while((moveLeft ? transform.position.x > -horizontalBound : transform.position.x < horizontalBound))
        {
            sineTimer += sineSpeed * Time.deltaTime;

            Vector3 newPosition = transform.position;
            newPosition.x = newPosition.x + (moveLeft ? -1 : 1) * Time.deltaTime * horizontalSpeed;
            newPosition.y = hoverHeight + (Mathf.Sin(sineTimer) * sineVariance);
            transform.position = newPosition;

            yield return null;
        }

        StartCoroutine(MoveSideways(sineTimer, !moveLeft));
    }
}
