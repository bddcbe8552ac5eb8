/*
 * A grenade whose explosion becomes a gas cloud. DoExplosion creates a managed gas particle system
 * parented to the grenade, plays the gas sound, and schedules EndGasEmit after
 * timeToEmitGas[weaponLevel]. While the gas is emitting, OnTriggerStay damages a boss body part
 * inside the trigger at most once per gasDamageCD seconds, and that timer is shared across
 * colliders. When emission ends, level 1 runs the base explosion and every other level destroys
 * the weapon.
 */
using UnityEngine;
using System.Collections.Generic;

public class GasGrenadeWeaponScript : GrenadeWeaponScript
{
    public float[] timeToEmitGas;
    public GameObject GasPS;
    public AudioSource GasSound;
    private bool emittingGas;

    private float gasDamageTimer;
    /// <summary>
    /// OnTriggerStay runs once per collider per physics step. Recording the step time makes the
    /// timer drop only once per step; with a 0.02 step, that is 50 steps between damage ticks.
    /// </summary>
    private float gasDamageLastStep = -1f;
    private readonly float gasDamageCD = 1;

    public override GameObject DoExplosion()
    {
        // Cancels a pending Invoke of DoExplosion so the gas is not started a second time.
        CancelInvoke("DoExplosion");

        Vector3 explosionPosition = transform.position;
        explosionPosition.z = explosionPSInFrontOfBoss ? -1.0f : explosionPosition.z;  //modified to position gas vapor in front of bosses

        GameObject explosionPS = Singleton<StageController>.instance.CreateManagedPS(GasPS, explosionPosition, Quaternion.identity);

        GasSound.Play();

        explosionPS.transform.SetParent(transform);

        emittingGas = true;

        Invoke("EndGasEmit", timeToEmitGas[weaponLevel]);

        return explosionPS;
    }

    private void EndGasEmit()
    {
        GasSound.Stop();
        if (weaponLevel == 1)
        {
            base.DoExplosion();
        }
        else
        {
            DestroyWeapon();
        }
    }

    /// <summary>
    /// Caches the BodyPart for each collider so GetComponent is not called every step. The cache is
    /// static, so all gas grenades share it.
    /// </summary>
    private static Dictionary<Collider, BodyPart> bossColliderPartMap = new Dictionary<Collider, BodyPart>();
    void OnTriggerStay(Collider collider)
    {
        if (!emittingGas) return;

        if (Time.fixedTime != gasDamageLastStep)
        {
            gasDamageLastStep = Time.fixedTime;
            gasDamageTimer -= Time.deltaTime;
        }

        // The first boss collider reached after the timer expires takes the hit and resets the
        // timer, so only one part is damaged per tick.
        if (gasDamageTimer <= 0 && collider.gameObject.tag == GameConstants.TAG_BODY_PART)
        {
            BodyPart bodyPart;

            if (!(bossColliderPartMap.TryGetValue(collider, out bodyPart)))
            {
                BodyPart bp = collider.gameObject.GetComponent<BodyPart>();
                bossColliderPartMap[collider] = bp;
                bodyPart = bp;
            }

            gasDamageTimer = gasDamageCD;
            // Damage and coins per hit are taken from the arrays at weaponLevel.
            bodyPart.bossScript.AttackBoss(damage[weaponLevel], coinsPerHit[weaponLevel],WoundID.NoWound,weaponID,bodyPart,BossActionStateID.Ouch);
        }
    }

}
