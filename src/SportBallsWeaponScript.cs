/*
 * Ball projectile kept as a kinematic trigger on layer 16 until it attacks, then turned into a
 * solid physics body on layer 0. Recycling restores the trigger state. Its alternate image is
 * picked by a random roll, which is capped lower at level 0.
 */
using UnityEngine;
using System;

public class SportBallsWeaponScript : FPSWeaponScript {
	public Collider ballCollider;
	public Rigidbody weaponBody;
	public GameObject grad;
	
	protected override void SetAlternateImage() {
		if (alternateImageSprite == null || alternateImageNames == null || alternateImagePercentage == null || alternateImageMultiplier == null) {
			return;
		}

		float maxPercent = 1.0f;

		if (weaponLevel == 0) {
			maxPercent = 0.5f;
		}
		
		// The first index whose percentage exceeds the roll is used. With thresholds 0.3, 0.6 and
		// 1.0, level 0 rolls below 0.5, so it can only pick index 0 or 1.
		float randomVal = UnityEngine.Random.Range(0, maxPercent);
		
		for (int ctr = 0; ctr < alternateImagePercentage.Length; ctr++) {
			if (randomVal < alternateImagePercentage[ctr] && ctr < alternateImageNames.Length) {
				// The current sprite id is saved before the swap.
				originalImageIndex = alternateImageSprite.spriteId;
				
				alternateImageSprite.SetSprite(alternateImageNames[ctr]);
				
				alternateImageIndex = ctr;
				
				break;
			}
		}
	}
	
	protected override void DoAttack() {
		ballCollider.isTrigger = false;
		
		weaponBody.isKinematic = false;

		gameObject.layer = 0;
		grad.layer = 0;

		base.DoAttack();
	}

	protected override void OnRecycle() {
		ballCollider.isTrigger = true;
		
		weaponBody.isKinematic = true;
		
		gameObject.layer = 16;
		grad.layer = 16;
		
		base.OnRecycle();
	}
}
