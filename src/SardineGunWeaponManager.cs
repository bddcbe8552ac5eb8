/*
 * Wraps the gun manager so the sardine sprite alternates between two flap frames every 0.25
 * seconds, starting 0.25 seconds after Awake.
 */
using UnityEngine;

public class SardineGunWeaponManager : GunWeaponManager
{
	public tk2dSprite sardine;

	private bool flopUp;

	protected override void Awake()
	{
		base.InvokeRepeating("WagFishTail", 0.25f, 0.25f);
		base.Awake();
	}

	protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
	{
		return base.FireGun(aimVector, isAutoFire);
	}

	private void WagFishTail()
	{
		this.sardine.SetSprite("Sardine_flap" + ((!this.flopUp) ? "2" : "1"));
		this.flopUp = !this.flopUp;
	}
}
