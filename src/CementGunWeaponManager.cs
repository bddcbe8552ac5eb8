/*
 * A gun that cycles its wheel sprite through wheelSpriteNames every wheelSpriteFrameLength seconds
 * for as long as the object lives. From weapon level 2 it scales minimumLaunchForce by 1.5 before
 * each shot.
 */
using UnityEngine;
using System.Collections;

public class CementGunWeaponManager : GunWeaponManager
{
    public tk2dSprite wheelSprite;

    public string[] wheelSpriteNames = new string[3] { "CementGunWheel1", "CementGunWheel2", "CementGunWheel3" };
	public float wheelSpriteFrameLength = 0.2f;

	private int totalFrames;
	private int frame;

	private void Start()
	{
		totalFrames = wheelSpriteNames.Length;
		frame = 0;
		StartCoroutine("AnimateWheel");
	}

	private IEnumerator AnimateWheel()
	{
		while (true)
		{
			wheelSprite.SetSprite(wheelSpriteNames[frame]);
			frame++;
			if (frame >= totalFrames)
			{
				frame = 0;
			}
			yield return new WaitForSeconds(wheelSpriteFrameLength);
		}
	}

	protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
	{
		if (weaponLevel >= 2)
		{
			// The field itself is scaled, so the factor compounds: after three level-2 shots it is
			// 1.5³ ≈ 3.4 times its starting value.
			minimumLaunchForce *= 1.5f;
		}
		return base.FireGun(aimVector, isAutoFire);
	}
}
