/*
 * A grenade whose timed fuse is replaced by a three-second countdown with beeps and timer sprite
 * changes, ending in an explosion. DoExplosion is overridden to throttle by cooldown, push nearby
 * rigidbodies, damage boss parts, detonate objects and blow up a stage clock.
 */
using UnityEngine;
using System.Collections;

public class TimeBombWeaponScript : GrenadeWeaponScript
{
    public tk2dSprite timerSprite;
    public AudioClip beep;


    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        // Cancels a DoExplosion invoke scheduled by the base, so only the countdown below sets off
        // the bomb.
        CancelInvoke("DoExplosion");

        StartCoroutine(DoTimerSequence());
    }

    private IEnumerator DoTimerSequence()
    {
        // Beeps at 1, 2 and 3 seconds, shows CD2 then CD1, and explodes right after the third
        // beep.
        yield return new WaitForSeconds(1);
        AudioController.instance.PlaySound(beep, gameObject, 0.5f);
        timerSprite.SetSprite("TimebombCD2");

        yield return new WaitForSeconds(1);
        AudioController.instance.PlaySound(beep, gameObject, 0.5f);
        timerSprite.SetSprite("TimebombCD1");

        yield return new WaitForSeconds(1);
        AudioController.instance.PlaySound(beep, gameObject, 0.5f);

        DoExplosion();
    }


    public override GameObject DoExplosion(GameObject iExplosionPrefab,
                                   float iForce, float iTorque,
                                   float iRadius, float iUpwardMult,
                                   Vector3 iPosition, bool damagesBoss, ForceMode iForceMode = ForceMode.Force)
    {
        GameObject explosionPS = null;

        // Within explosionCooldown of the last blast the call does nothing and returns null. For
        // example, last blast 5.0, cooldown 0.5, now 5.3: skipped.
        if (lastExplosionTime + explosionCooldown > Time.time)
        {
            return explosionPS;
        }
        else
        {
            lastExplosionTime = Time.time;
        }

        if (iExplosionPrefab != null)
        {
            Vector3 psPosition = iPosition;
            // The particle is placed at z = -1 when explosionPSInFrontOfBoss is set; otherwise it
            // keeps the given z.
            psPosition.z = explosionPSInFrontOfBoss ? -1 : psPosition.z;
            explosionPS = Singleton<StageController>.instance.CreateManagedPS(iExplosionPrefab, psPosition, Quaternion.identity);
        }

        AudioController.instance.PlayWeaponSound(explosionSounds, iPosition);


        // With no force, torque, boss damage or detonation, no overlap query runs, so nothing in
        // range is affected, the stage clock included.
        if (iForce > 0 || iTorque > 0 || damagesBoss || canDetonateOtherObject)
        {
            Vector3 torquePos = iPosition;
            // z is zeroed so the sphere is centred in the z = 0 plane.
            torquePos.z = 0;

            Collider[] colliders = Physics.OverlapSphere(torquePos, iRadius, GameConstants.MASK_NO_EXPLOSION);
            for (int i = 0; i < colliders.Length; i++)
            {
                Rigidbody body = colliders[i].GetComponent<Rigidbody>();
                if (body != null)
                {
                    // Each rigidbody gets a torque about z plus a radial explosion force.
                    body.AddTorque(0.0f, 0.0f, iTorque);
                    body.AddExplosionForce(iForce, torquePos, iRadius, iUpwardMult, iForceMode);
                }

                if (damagesBoss && colliders[i].tag == GameConstants.TAG_BODY_PART)
                {
                    BodyPart bodyPart = colliders[i].GetComponent<BodyPart>();
                    // Each body part in range is attacked at its own position, so a boss with
                    // several parts inside the radius receives several AttackBoss calls.
                    AttackBoss(bodyPart, bodyPart.transform.position);
                }

                if (canDetonateOtherObject)
                {
                    DetonatableObject detonObj = colliders[i].GetComponent<DetonatableObject>();
                    if (detonObj != null)
                    {
                        detonObj.Detonate(this);
                    }
                }

                // The tagged clock is blown up and adds 1 to the clock-killer objective.
                if (colliders[i].tag == "Stage1Clock")
                {
                    Stage1Clock stage1Clock = colliders[i].GetComponent<Stage1Clock>();
                    if (stage1Clock != null)
                    {
                        stage1Clock.BlowUpClock();
                        Singleton<ObjectiveController>.instance.TryAndSetProgress(ObjectiveID.objClockKiller, 1);
                    }
                }
            }
        }
        
        // The bomb survives its own explosion unless destroyOnExplosion is set.
        if (destroyOnExplosion)
        {
            DestroyWeapon();
        }

        return explosionPS;
    }
}
