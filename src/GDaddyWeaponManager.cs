/*
 * Gun manager that animates a loader sprite each time a shell pops. shotTime is half the auto-fire
 * cooldown: at shotTime / 2 the cycle sound plays and the loader flips on X, and at shotTime it
 * also flips on Y. For example, a cooldown of 0.4 plays the sound at 0.1 s and makes the second
 * flip at 0.2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GDaddyWeaponManager : GunWeaponManager
{
	public tk2dSprite loaderSprite;

	public AudioClip cycleSound;

    public override GameObject PopBulletShell()
	{
		StartCoroutine(AnimateBullets(coolDownAutoFire[weaponLevel] / 2));

		return base.PopBulletShell();
	}

	private IEnumerator AnimateBullets(float shotTime)
	{
		yield return new WaitForSeconds(shotTime / 2);

        if (null != cycleSound)
        {
            AudioController.instance.PlaySound(cycleSound, transform.position, 1f);
        }

		loaderSprite.scale = new Vector3(-1, 1, 1);

		yield return new WaitForSeconds(shotTime / 2);

		loaderSprite.scale = new Vector3(-1, -1, 1);
	}
}
