/*
 * Sticker that takes a random image, which level 0 limits to the non-upgraded ones, and a random
 * tilt. After 0.1 s it drops behind to z 0.1 and disables its collider, unless it hits a boss
 * first and sticks to that body part.
 */
using UnityEngine;
using System;

public class StickerWeaponScript : WeaponScript {

	public tk2dSprite sprite;
	public tk2dSprite spriteGrad;
	public string[] stickerNames;

	public int upgradedStickerStartIndex;

	public float maxRandomRotationAngle = 45.0f;

	public override void InitWeapon(int weaponLevel) {
		// With upgradedStickerStartIndex 4, level 0 picks from indices 0–3.
		int rand = UnityEngine.Random.Range(0, weaponLevel == 0 ? upgradedStickerStartIndex : stickerNames.Length);
		sprite.SetSprite(stickerNames[rand]);
		// Each sticker needs a matching sprite named with the "_gradient" suffix.
		spriteGrad.SetSprite(stickerNames[rand] + "_gradient");

		base.InitWeapon(weaponLevel);

		transform.localRotation = Quaternion.Euler(
			0,
			0,
			UnityEngine.Random.Range(-maxRandomRotationAngle, maxRandomRotationAngle));

		// Gives the sticker 0.1 s to hit a boss.
		Invoke("StickToBackground", 0.1f);
	}

	private void StickToBackground() {
		Vector3 position = transform.position;
		position.z = 0.1f;
		transform.position = position;

		GetComponent<Collider>().enabled = false;
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		if (base.AttackBoss(bodyPart, position)) {
			// Cancelling keeps a sticker that hit a boss from being moved to the background.
			CancelInvoke("StickToBackground");

			GetComponent<Collider>().enabled = false;
			
			transform.SetParent(bodyPart.transform);

			return true;
		}

		return false;
	}
}
