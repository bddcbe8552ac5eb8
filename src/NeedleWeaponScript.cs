/*
 * A projectile that, after a successful boss hit, places a blood object at its needle tip and
 * attaches it to the struck body part. The blood comes from the object returned by its DoExplosion
 * override, which always uses ForceMode.Force and remembers its result in lastExplosionGO.
 */
using UnityEngine;

public class NeedleWeaponScript : ProjectileWeaponScript {

    public Transform needleTip;

    /// <summary>
    /// Whatever the most recent DoExplosion call returned. It keeps an older value if no explosion
    /// ran during the current hit.
    /// </summary>
    protected GameObject lastExplosionGO;

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        bool didHit = base.AttackBoss(bodyPart, position);

        if (didHit && lastExplosionGO != null) {
            BloodObject bloodObj = lastExplosionGO.GetComponent<BloodObject>();
            if (bloodObj != null) {
                Vector3 bloodPosition = needleTip.position;
                // z of -1 places the blood in front of the boss sprite.
                bloodPosition.z = -1f;
                GameObject bloodGO = bloodObj.CreateBlood(bloodPosition, Quaternion.identity);
                bodyPart.AttachGameObject(bloodGO, false);
            }
        }

        return didHit;
    }

    public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss = true, ForceMode iForceMode = ForceMode.VelocityChange) {
        // The caller's force mode is ignored in favour of ForceMode.Force.
        lastExplosionGO = base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, ForceMode.Force);

        return lastExplosionGO;
    }
}
