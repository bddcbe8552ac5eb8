/*
 * A grenade whose fuse child slides to fuseBurntY over explosionTime, starting when the weapon is
 * initialised.
 */
using UnityEngine;

public class FuseBombWeaponScript : GrenadeWeaponScript
{
    public GameObject fuse;
    
    public float fuseBurntY = -0.6f;
    
	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		LeanTween.moveLocalY(fuse, fuseBurntY, explosionTime);
	}

}
