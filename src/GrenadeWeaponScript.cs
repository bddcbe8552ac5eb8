/*
 * Makes a grenade that explodes after explosionTime seconds or earlier if DoExplosion is called,
 * optionally spins at creation, and plays collision sounds by what it hits.
 */
using UnityEngine;

public class GrenadeWeaponScript : WeaponScript {
	
	public GameObject[] grenadeExplosionPrefabs;
	public float randomTorqueOnCreationMax;
	public float explosionTime = 3.0f;
	
	public override void InitWeapon(int weaponLevel) {
		base.InitWeapon(weaponLevel);
		
		// Invoke calls the parameterless DoExplosion by name.
		Invoke("DoExplosion", explosionTime);
		
		if (randomTorqueOnCreationMax != 0) {
			Rigidbody rigidbody = GetComponent<Rigidbody>();
			if (rigidbody != null) {
				rigidbody.AddTorque (0, 0, Random.Range (-randomTorqueOnCreationMax, randomTorqueOnCreationMax));
			}
		}
	}
	
	public override GameObject DoExplosion() {
		// Cancels the timer, so an early explosion is not followed by the timed one.
		CancelInvoke("DoExplosion");
		// Needs one prefab for each weapon level.
		GameObject prefab = grenadeExplosionPrefabs[weaponLevel];
		return DoExplosion(prefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss, ForceMode.Force);
	}
	
	/// <summary>
	/// Does not call the base method, so collisions here only play sounds.
	/// </summary>
	protected override void OnCollisionEnter( Collision collision ) {
		if (collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			Vector3 vec = collision.relativeVelocity;
			// Comparing squared magnitudes avoids a square root, so the thresholds are squared
			// speeds.
			if (vec.sqrMagnitude >= collisionBossVelocitySqr) {
				AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position, 1.0f);
			}
		}
		else if (collision.gameObject.tag == GameConstants.TAG_WALL) {
			Vector3 vec = collision.relativeVelocity;
			if (vec.sqrMagnitude >= collisionWallVelocitySqr) {
				AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1.0f);
			}
		}
		else {
			// Anything that is neither a body part nor a wall uses the wall sounds with its own
			// threshold.
			Vector3 vec = collision.relativeVelocity;
			if (vec.sqrMagnitude >= collisionOtherVelocitySqr) {
				AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1.0f);
			}
		}
	}
}
