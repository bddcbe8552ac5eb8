/*
 * A frag pellet that rolls against a rising explosion chance on each collision. Each hit that does
 * not explode raises the chance by 0.25 and either damages a boss body part hit fast enough or
 * plays the wall-hit effect and sound.
 */
using UnityEngine;

public class FragCannonWeaponScript : GunWeaponScript 
{
	Rigidbody rigidBody;

	/// <summary>
	/// The chance grows 0.25, 0.5, 0.75, 1.0 over successive hits; OnRecycle resets it so a reused
	/// pellet starts again.
	/// </summary>
	float explode = 0.25f;

	protected override void Awake()
	{
		rigidBody = GetComponent<Rigidbody>();
		base.Awake();
	}

	protected override void OnRecycle()
	{
		explode = 0.25f;

		base.OnRecycle();
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		if (Random.value < explode) {
			DoExplosion();

		} else {
			explode += 0.25f;


			if (collision.gameObject.tag == GameConstants.TAG_BODY_PART)
			{
				// Squared speeds are compared, so no square root is needed; slow hits on a boss do
				// nothing.
				if (collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr)
				{
					BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
					AttackBoss(bodyPart, collision.contacts[0].point);
				}
			}
			else
			{
				Instantiate(explosionPSOnWallPrefab[0], collision.contacts[0].point, Quaternion.identity);
				AudioController.instance.PlaySound(collideWallSounds, collision.contacts[0].point);
			}
		}
	}

	/// <summary>
	/// Applies a cooldown per owner, keyed by the boss owner's player id: a hit within
	/// collisionBossCooldown seconds of the last one returns false without damage. Otherwise it
	/// records the time and sends fixed damage.
	/// </summary>
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		string id = bodyPart.bossScript.ownerPlayerID;
		if (lastAttackBossTimes.ContainsKey(id) && lastAttackBossTimes[id] + collisionBossCooldown > Time.time)
		{
			return false;
		}

		Instantiate(explosionPSOnBossPrefab[0], position, Quaternion.identity);
		AudioController.instance.PlaySound(collideBossSounds, position);
		lastAttackBossTimes[id] = Time.time;
		SendBossDamage(bodyPart, 1f, 1f, actionStateID);		
		return true;
	}
}
