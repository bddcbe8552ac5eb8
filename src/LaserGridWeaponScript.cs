/*
 * A grid base that, when destroyed, first removes itself from the manager's chain so no new beam
 * is drawn to it.
 */
using UnityEngine;

public class LaserGridWeaponScript : WeaponScript
{
	private LaserGridWeaponManagerScript lgws;

	protected override void Awake()
	{
		lgws = (LaserGridWeaponManagerScript)Object.FindObjectOfType(typeof(LaserGridWeaponManagerScript));
		base.Awake();
	}

	public override void DestroyWeapon()
	{
		lgws.RemoveLaserGridWeapon(base.gameObject);
		base.DestroyWeapon();
	}
}
