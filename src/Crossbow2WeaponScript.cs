/*
 * Crossbow bolt that explodes two seconds after hitting the boss or a wall. The explosion uses ten
 * times the usual force with boss damage enabled, and the bolt then destroys itself.
 */
using UnityEngine;

public class Crossbow2WeaponScript : ProjectileWeaponScript
{
    public GameObject boomPS;

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        var res = base.AttackBoss(bodyPart, position);

        Invoke("Boom", 2f);

        return res;
    }

    protected override bool CollideWall(Collider wall, Vector3 position)
    {
        var res = base.CollideWall(wall, position);

        Invoke("Boom", 2f);

        return res;
    }

    void Boom()
    {
        DoExplosion(boomPS, explosionForce * 10, explosionTorque, explosionRadius, explosionUpwardMult,
            transform.position, true, explosionForceMode);

        DestroyWeapon();
    }
}
