/*
 * A projectile that spins endlessly at one full turn every 0.25 s from initialisation, and stops
 * spinning when it hits a boss or a wall.
 */
using UnityEngine;

public class NinjaStarWeaponScript : ProjectileWeaponScript {

    public override void InitWeapon(int weaponLevel) {
        base.InitWeapon(weaponLevel);

        LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360f, 0.25f).setLoopClamp();
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        bool result = base.AttackBoss(bodyPart, position);

        // Cancels every LeanTween tween on this object, not only the spin.
        LeanTween.cancel(gameObject);

        return result;
    }

    protected override bool CollideWall(Collider wall, Vector3 position) {
        bool result = base.CollideWall(wall, position);

        LeanTween.cancel(gameObject);

        return result;
    }
}
