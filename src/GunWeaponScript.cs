using UnityEngine;

/// <summary>
/// Bullet that carries a trail effect and can leave bullet holes on boss parts it hits.
/// </summary>
public class GunWeaponScript : WeaponScript 
{
	public GameObject bulletTrailPSPrefab; // ps to be added as child of this object
	protected GameObject bulletTrailPS;
	/// <summary>
	/// This is a probability from 0 to 1 compared against Random.value. A value of 1 always leaves
	/// a hole.
	/// </summary>
	public float bulletHoleChance = 1;

	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		
		// create bullet trail
		if (bulletTrailPSPrefab != null)
		{
			bulletTrailPS = Instantiate(bulletTrailPSPrefab, transform.position, Quaternion.identity) as GameObject;
			bulletTrailPS.transform.parent = transform;
		}
	}
	
	public override void DestroyWeapon()
	{
		// move our child ps off existing so it can do it's thing
		if (!isDestroyed && bulletTrailPS != null)
			bulletTrailPS.transform.parent = null;
		
		base.DestroyWeapon();
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		bool hit = base.AttackBoss(bodyPart, position);
		if (hit)
		{
			if (Random.value < bulletHoleChance)
				bodyPart.AddBulletHole(position);

		}
		return hit;
	}
}
