/*
 * A gun with a spin-up. Its auto-fire interval starts at slowSpeed and drops by accel with each
 * shot until it reaches fastSpeed, and the value is written into coolDownAutoFire for the current
 * level. Selecting, reloading or starting a new touch resets it to slow. Each shot hides the
 * barrel sprite for about half the interval.
 */
using UnityEngine;
using System.Collections;

public class ChainGunWeaponManager : GunWeaponManager
{
	public GameObject barrelSprite;

    public float accel = 0.018f;
    public float[] slowSpeed = new float[] { 0.45f, 0.4f };
    public float[] fastSpeed = new float[] { 0.06f, 0.055f };

	private float currentSpeed;

	public override void SelectWeapon()
	{
		base.SelectWeapon();
        currentSpeed = slowSpeed[(int)weaponLevel];
		coolDownAutoFire[(int)weaponLevel] = currentSpeed;
	}

	protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
	{
		WeaponScript weapon = base.FireGun(aimVector, isAutoFire);
		if (weapon != null)
		{
            if (currentSpeed > fastSpeed[(int)weaponLevel])
			{
				// At level 0 the interval goes 0.45, 0.432, 0.414 and so on, reaching the 0.06
				// floor after about 22 shots; the clamp keeps it from going below fastSpeed.
				currentSpeed -= accel;
                if (currentSpeed < fastSpeed[(int)weaponLevel])
				{
                    currentSpeed = fastSpeed[(int)weaponLevel];
				}
			}
			coolDownAutoFire[(int)weaponLevel] = currentSpeed;
			StartCoroutine(AnimateBarrel(currentSpeed));
		}
		return weapon;
	}

	private IEnumerator AnimateBarrel(float shotTime)
	{
		shotTime -= 0.02f;
		barrelSprite.gameObject.SetActive(false);
		yield return new WaitForSeconds(shotTime / 2);
		barrelSprite.gameObject.SetActive(true);
	}

	public override void ReloadWeapon()
	{
		base.ReloadWeapon();
        currentSpeed = slowSpeed[(int)weaponLevel];
		coolDownAutoFire[(int)weaponLevel] = currentSpeed;
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		base.TouchAction(touchedObject, touchIndex, touchType, position);
		if (touchType == TouchType.Began)
		{
            // Each new press starts the spin-up again from the slow interval.
            currentSpeed = slowSpeed[(int)weaponLevel];
			coolDownAutoFire[(int)weaponLevel] = currentSpeed;
		}
	}
}
