/*
 * Projectile fired between the barrels. On touching a body part it damages and shoves the boss
 * once, with a 10% chance of throwing out a banana. After its first 0.1 s, touching an object
 * named "Barrel" sets that barrel spinning and destroys the projectile.
 */
using UnityEngine;

public class DKBarrelsWeaponScript : WeaponScript
{
	public GameObject bananaPrefab;
	public float force = 12000f;
	private bool canCollide = true;
	public float bananaForce = 10f;
	private float canCollideBarrelTime = 2f;

	public override void InitWeapon( int weaponLevel )
	{
		base.InitWeapon( weaponLevel );
		// For the first 0.1 s after init, barrel contacts are ignored.
		canCollideBarrelTime = Time.time+0.1f;
	}

	void OnTriggerEnter( Collider collider )
	{
		if ( collider.gameObject.tag == GameConstants.TAG_BODY_PART && canCollide )
		{
			// canCollide is never set back here, so each projectile damages the boss at most once.
			canCollide = false;
			BodyPart bodyPart = collider.GetComponent<Collider>().GetComponent<BodyPart>();
			AttackBoss( bodyPart, bodyPart.transform.position );
			bodyPart.AddForce( Random.insideUnitCircle * force, ForceMode.Impulse );
			// Random.value > 0.9 spawns the banana on about one hit in ten.
			if ( Random.value > 0.9 )
			{
				GameObject go = (GameObject)GameObject.Instantiate( bananaPrefab, transform.position, Quaternion.identity );
				go.SetActive( true );
				go.GetComponent<Rigidbody>().AddForce( Random.insideUnitCircle * bananaForce, ForceMode.Impulse );
			}
		}
		else if ( collider.gameObject.name == "Barrel" && canCollideBarrelTime <= Time.time )
		{
			DKBarrels barrel = collider.gameObject.GetComponent<DKBarrels>();
			if ( barrel != null )
			{
				barrel.SetSpinning( true );
				DestroyWeapon();
			}
		}
	}
}
