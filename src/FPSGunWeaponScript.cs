/*
 * Bullet projectile that carries an optional trail effect and, on attack, checks a sphere around
 * its position on the stage plane. It attacks every body part in range, explodes colliders tagged
 * as homing chickens while counting duck-hunt objective progress, and shoots down drones. If no
 * body part was hit, it can damage an interaction object straight ahead and then plays the
 * wall-collision effect; otherwise it can force an explosion.
 */
using UnityEngine;

public class FPSGunWeaponScript : FPSWeaponScript {
	public GameObject bulletTrailPSPrefab;
	protected GameObject bulletTrailPS = null;
    public bool forceExplosionOnBoss = true;
    public bool attackStageBackground;

    public float bulletHoleChance = 1f;


    public override void InitWeapon (int weaponLevel)
    {
		base.InitWeapon (weaponLevel);

		if (bulletTrailPSPrefab != null) {
			bulletTrailPS = Instantiate(bulletTrailPSPrefab, transform.position, Quaternion.identity) as GameObject;
			// The trail is parented so it follows the bullet in flight.
			bulletTrailPS.transform.parent = transform;
		}
	}

	public override void DestroyWeapon () {
		// The trail is unparented only on the first destroy, so it is not removed along with the
		// bullet.
		if (!isDestroyed && bulletTrailPS != null) {
			bulletTrailPS.transform.parent = null;
		}
		base.DestroyWeapon ();
	}

	protected override void DoAttack() {
        bool attackedBoss = false;

		Vector3 midAttackPosition = transform.position;
		// The sphere is centred at z = 0 so it tests against the stage plane.
		midAttackPosition.z = 0;
		
		Collider[] nearbyColliders = Physics.OverlapSphere (midAttackPosition, attackRadius);

		for (int i = 0; i < nearbyColliders.Length; i ++) {
			if (nearbyColliders[i].tag == GameConstants.TAG_BODY_PART) {
				BodyPart bodyPart = nearbyColliders[i].GetComponent<BodyPart>();
                
                bool bulllet = AttackBoss(bodyPart, transform.position);
                // Every body part in range is still attacked; attackedBoss only records whether
                // any of them reported a hit.
                if (!attackedBoss)
                {
                    if (bulllet)
                    {
                        attackedBoss = true;
                    }
                }
            } else if(nearbyColliders[i].tag == "HomingChicken") {
                HomingWeaponScript chicken = nearbyColliders[i].GetComponent<HomingWeaponScript>();
                chicken.DoExplosion();
                Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objDuckHunt, 1);
            } else if (nearbyColliders[i].GetComponent<DroneWeaponScript>() != null)
            {
                nearbyColliders[i].GetComponent<DroneWeaponScript>().ShootDown();
            }
        }

        // Either attack the stage background. Or if the weapon collided with something particular, make a mark on it
        if (!attackedBoss)
        {
            if (attackStageBackground)
            {
                // Raycast out
                RaycastHit hit;
                // The ray travels 100 units along +z from the bullet, and only a collider tagged
                // FPSInteraction is damaged.
                if (Physics.Raycast(transform.position, Vector3.forward, out hit, 100) && hit.collider.tag == "FPSInteraction")
                {
                    FPSInteractionScript script = hit.collider.GetComponent<FPSInteractionScript>();
                    if (script != null)
                    {
                        script.AttackObject(damage[weaponLevel]);
                    }
                }
            }

            CollideWall(null, transform.position);
        }
        else if (forceExplosionOnBoss)
        {
            DoExplosion(null, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, false, explosionForceMode);
        }        
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        bool attacked = base.AttackBoss(bodyPart, position);

        // A hole is added only on a successful hit, with chance bulletHoleChance. For example,
        // 0.25 marks roughly one hit in four.
        if (attacked && Random.value < bulletHoleChance)
        {
            bodyPart.AddBulletHole(position);
        }
        return attacked;
    }
}
