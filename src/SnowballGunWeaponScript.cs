/*
 * Snowball projectile that, on hitting a boss, leaves remains stuck to the body part with a fixed
 * joint and reports the hit to the snowball gun manager. No remains are made, and no hit is
 * counted, if the boss has no action machine or is defending or running around the screen.
 */
using UnityEngine;


public class SnowballGunWeaponScript : WeaponScript
{
    SnowballGunWeaponManagerScript manager;

    protected override void Awake()
    {
        // Finds the manager once, by type, in the scene; AddHitCount below depends on it having
        // been found.
        manager = (SnowballGunWeaponManagerScript)FindObjectOfType(typeof(SnowballGunWeaponManagerScript));
        base.Awake();
    }

    protected override GameObject CreateRemains(BodyPart bodyPart, Vector3 position, GameObject remainPrefab)
    {
        if (bodyPart.bossScript.bossActionMachine == null)
        {
            return null;
        }

        if (bodyPart.bossScript.bossActionMachine.CurrentStateID != BossActionStateID.BossDefend &&
            bodyPart.bossScript.bossActionMachine.CurrentStateID != BossActionStateID.RunAroundScreen)
        {
            GameObject remain = base.CreateRemains(bodyPart, position, remainPrefab);
            manager.AddHitCount();

            // The joint ties the remains to the body part's rigidbody so they follow the boss.
            FixedJoint joint = remain.AddComponent<FixedJoint>();
            joint.connectedBody = bodyPart.GetComponent<Rigidbody>();
            return remain;
        }
        return null;
    }
}
