/*
 * A thrown shield disc that keeps a fixed speed for its level. On each collision it reflects its
 * motion about the contact normal and turns it by up to ±reflectAngleVariance degrees. It
 * reapplies that velocity after the base collision handling and again on collision exit, so
 * physics cannot slow it. Update keeps the disc facing its motion. Ten seconds after InitWeapon,
 * its collider becomes a trigger and it stops bouncing off things.
 */
using UnityEngine;

public class CaptShieldWeaponScript : WeaponScript {

	public float[] discSpeed;
	public TrailRenderer trails;
	public float reflectAngleVariance = 20;

	private Rigidbody thisRigidbody;
	private CapsuleCollider thisCapCol;
	private Vector3 velocity;

	protected override void Awake()
	{
		base.Awake();
		thisRigidbody = this.GetComponent<Rigidbody>();
		thisCapCol = this.GetComponent<CapsuleCollider>();
	}

	protected override void Update()
	{
		base.Update();
		Quaternion targetRotation = Quaternion.LookRotation(thisRigidbody.velocity, Vector3.back);
		targetRotation.x = 0;
		targetRotation.y = 0;
		transform.rotation = targetRotation;
	}

	public override void InitWeapon(int weaponLevel)
	{
		trails.gameObject.SetActive(false);
		base.InitWeapon(weaponLevel);
		trails.gameObject.SetActive(true);
		
		thisCapCol.isTrigger = false;
		Invoke("TurnToTrigger", 10);
	}

	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
		// The level's on-boss explosion prefab and ForceMode.Force replace whatever the caller
		// passed.
		iExplosionPrefab = explosionPSOnBossPrefab[(int)weaponLevel];
		return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, ForceMode.Force);
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		// Normalising keeps only the bounce direction; the speed is reset to the level's
		// discSpeed.
		velocity = Vector3.Reflect(collision.relativeVelocity * -1, collision.contacts[0].normal).normalized * discSpeed[(int)weaponLevel];
		velocity = Quaternion.Euler(0, 0, Random.Range(-reflectAngleVariance, reflectAngleVariance)) * velocity;
		base.OnCollisionEnter(collision);
		thisRigidbody.velocity = velocity;
	}

	private void OnCollisionExit()
	{
		thisRigidbody.velocity = velocity;
	}

	private void TurnToTrigger()
	{
		thisCapCol.isTrigger = true;
	}
}
