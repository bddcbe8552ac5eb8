/*
 * Two-gun weapon: each shot picks the left or right gun from the target's x, points the inherited
 * muzzle and shell-ejection transforms at that gun, and then fires through the base class. The
 * recoil animation tilts and lifts whichever gun fired, then eases it back.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuelShotWeaponManager : FPSGunWeaponManager
{
	public Transform muzzleTransformRight;
	public Transform bulletShellPopTransformRight;
	public Transform muzzleTransformLeft;
	public Transform bulletShellPopTransformLeft;
	public GameObject leftGun;
	public GameObject rightGun;
	public float horizontalMax = 5f;
	private bool lastFiredLeft;

	protected override void FireWeapon( Vector3 targetPosition, bool isAutoFire )
	{
		bool isLeft = false;
		// A target beyond +horizontalMax fires the left gun and one beyond -horizontalMax the
		// right; in between the guns alternate. With horizontalMax 5, x = 7 gives left, and x = 0
		// after a left shot gives right.
		if ( targetPosition.x > horizontalMax )
		{
			isLeft = true;
		}
		else if ( targetPosition.x < -horizontalMax )
		{
			isLeft = false;
		}
		else
		{
			isLeft = !lastFiredLeft;
		}

		if ( isLeft )
		{
			muzzleTransform = muzzleTransformLeft;
			muzzle = muzzleTransformLeft;
			bulletShellPopTransform = bulletShellPopTransformLeft;
		}
		else
		{
			muzzleTransform = muzzleTransformRight;
			muzzle = muzzleTransformRight;
			bulletShellPopTransform = bulletShellPopTransformRight;
		}

		// FireWeaponAnimation reads this, so the side chosen here also picks which gun recoils.
		lastFiredLeft = isLeft;

		base.FireWeapon( targetPosition, isAutoFire );
	}

	protected override void FireWeaponAnimation()
	{
		if ( lastFiredLeft )
		{
			// The left gun tilts +20° and the right -20° about z.
			StartCoroutine( RecoilGun( leftGun, 20f ) );
		}
		else
		{
			StartCoroutine( RecoilGun( rightGun, -20f ) );
		}
	}

	System.Collections.IEnumerator RecoilGun( GameObject gun, float maxAngle )
	{
		// With a 0.4 s autofire cooldown, recoilTime is (0.4 - 0.1) / 3 = 0.1. The kick runs at 5×
		// speed and the return at normal speed. A cooldown of 0.1 s or less skips both loops, so
		// the gun snaps to full tilt and then straight back.
		float recoilTime = coolDownAutoFire[weaponLevel] - .10f;
		recoilTime /= 3.0f;
		float recoilTimer = 0f;
		Vector3 startPos = gun.transform.localPosition;
		while ( recoilTimer < recoilTime )
		{
			gun.transform.localRotation = Quaternion.Euler( ( recoilTimer / recoilTime ) * maxAngle * Vector3.forward );
			gun.transform.localPosition = startPos + ( recoilTimer / recoilTime ) * 0.5f * Vector3.up;
			recoilTimer += 5f * Time.deltaTime;
			yield return null;
		}
		// The last frame's step can overshoot, so the kick ends at the exact full angle.
		gun.transform.localRotation = Quaternion.Euler( maxAngle * Vector3.forward );
		while ( recoilTimer > 0f )
		{
			gun.transform.localRotation = Quaternion.Euler( ( recoilTimer / recoilTime ) * maxAngle * Vector3.forward );
			gun.transform.localPosition = startPos + ( recoilTimer / recoilTime ) * 0.5f * Vector3.up;
			recoilTimer -= Time.deltaTime;
			yield return null;
		}
		// Restores the exact starting pose.
		gun.transform.localRotation = Quaternion.identity;
		gun.transform.localPosition = startPos;
	}
}
