/*
 * Drives a disc that bounces off surfaces at a fixed speed for its weaponLevel, adds a random
 * angle to each bounce, and keeps facing its direction of travel.
 */
using UnityEngine;

public class GlowingDiscWeaponScript : WeaponScript {

	public float[] discSpeed;
	public float reflectAngleVariance = 20;
	public tk2dSprite sprite;
	public TrailRenderer trail;

	Rigidbody thisRigidbody ;
	Vector3 velocity;

	protected override void Awake() {
		base.Awake();
		
		thisRigidbody = GetComponent<Rigidbody>();
	}

	protected override void Update() {
		base.Update();

		// Zeroing x and y keeps only the z and w parts, so the disc turns only about the z axis.
		Quaternion rotation = Quaternion.LookRotation(thisRigidbody.velocity, Vector3.back);	// our forward is the disc's up axis (no sprite rotation)
		rotation.x = 0;
		rotation.y = 0;
		transform.rotation = rotation;
	}
	
	public override GameObject DoExplosion (GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode) {
		
		// The prefab passed in is replaced by this level's boss prefab, and the force mode is
		// always Force.
		iExplosionPrefab = explosionPSOnBossPrefab[weaponLevel];
		return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, ForceMode.Force);
	}
	
	protected override void OnCollisionEnter( Collision collision ) {

		// Negating relativeVelocity gives the disc's incoming velocity, which is reflected,
		// normalized and scaled to this level's speed.
		velocity = Vector3.Reflect( collision.relativeVelocity * -1, collision.contacts[0].normal ).normalized * discSpeed[weaponLevel] ;
		// Reflection from a line (reflectIn = d - 2 * dot(d, n) * n)

		velocity = Quaternion.Euler(0, 0, Random.Range(-reflectAngleVariance, reflectAngleVariance)) * velocity;
	
		base.OnCollisionEnter( collision );

		thisRigidbody.velocity = velocity;
	}

	void OnCollisionExit() {
		// Reapplies the stored bounce velocity after contact ends.
		thisRigidbody.velocity = velocity ;
	}

}
