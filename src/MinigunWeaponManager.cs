/*
 * A chain gun variant that swaps two bullet-belt objects. Each shot fired with ammo left shows
 * bullets2 for half the auto-fire cooldown, then restores bullets1. Reloading hides both belts
 * until PlayReloadSound shows bullets1 again.
 */
using System.Collections;
using UnityEngine;

public class MinigunWeaponManager : ChainGunWeaponManager {
	public GameObject bullets1;
	public GameObject bullets2;

// Fire a new bullet shell
	public override GameObject PopBulletShell() {
	
		// The animation runs only while ammo remains; the base pop is called either way.
		if(ammoLeft > 0) {
			StartCoroutine(AnimateBullets(coolDownAutoFire[ weaponLevel ] / 2));
		}

		return base.PopBulletShell();
	}

private IEnumerator AnimateBullets (float shotTime) {

	bullets1.SetActive(false);
	bullets2.SetActive(true);
	yield return new WaitForSeconds(shotTime);
	bullets1.SetActive(true);
	bullets2.SetActive(false);
	
}

public override void ReloadWeapon() {
	bullets1.SetActive(false);
	bullets2.SetActive(false);

	base.ReloadWeapon();
}

protected override void PlayReloadSound() {
	bullets1.SetActive(true);
	bullets2.SetActive(false);
	base.PlayReloadSound();
}
}
