/*
 * A belt-fed gun that shows bullets2 instead of bullets1 for half the auto-fire cooldown after
 * each shot while ammo remains. It hides both during reload and restores bullets1 when the reload
 * sound plays.
 */
using System.Collections;
using UnityEngine;

public class M249WeaponManager : GunWeaponManager
{
	public GameObject bullets1;

	public GameObject bullets2;

	public override GameObject PopBulletShell()
	{
		if (ammoLeft > 0)
		{
			StartCoroutine(AnimateBullets(coolDownAutoFire[weaponLevel] / 2f));
		}
		return base.PopBulletShell();
	}

	private IEnumerator AnimateBullets(float shotTime)
	{
		bullets1.SetActive(false);
		bullets2.SetActive(true);
		yield return new WaitForSeconds(shotTime);
		bullets1.SetActive(true);
		bullets2.SetActive(false);
	}

	public override void ReloadWeapon()
	{
		bullets1.SetActive(false);
		bullets2.SetActive(false);
		base.ReloadWeapon();
	}

	protected override void PlayReloadSound()
	{
		bullets1.SetActive(true);
		bullets2.SetActive(false);
		base.PlayReloadSound();
	}
}
