/*
 * A gun whose two magazine sprites shrink as rounds are spent. Both ammo levels hold lower plus
 * upper rounds. Each shell popped clips the lower or the upper magazine depending on the parity of
 * ammoLeft. Reloading restores both to full width.
 */
using UnityEngine;

public class P90WeaponManager : GunWeaponManager {

	public tk2dClippedSprite magUpper;
	public tk2dClippedSprite magLower;
	public int bulletCountUpper;
	public int bulletCountLower;

	protected override void Awake() {
		// Set before base.Awake so the base sees the two-magazine capacity.
		ammoCount = new int[2] { (bulletCountLower + bulletCountUpper), (bulletCountLower + bulletCountUpper) };
		base.Awake();
	}

	public override GameObject PopBulletShell() {
		int tempAmmoLeft = ammoLeft;

		// With 25 rounds in each magazine, ammoLeft 40 is even, giving 20/25 and a lower clip of
		// width 0.8. ammoLeft 39 is odd, giving 19/25 and an upper clip of 0.76.
		if (tempAmmoLeft % 2 == 0) {
			tempAmmoLeft /= 2;
			float clippratio = (float)tempAmmoLeft / (float)bulletCountLower;
			magLower.ClipRect = new Rect(0f, 0f, clippratio, 1f); 
		} else {
			tempAmmoLeft /= 2;
			float clippratio = (float)tempAmmoLeft / (float)bulletCountUpper;
			magUpper.ClipRect = new Rect(0f, 0f, clippratio, 1f); 
		}
		return base.PopBulletShell();
	}

	protected override void PlayReloadSound() {
		base.PlayReloadSound();

		magLower.ClipRect = new Rect(0f, 0f, 1f, 1f); 
		magUpper.ClipRect = new Rect(0f, 0f, 1f, 1f); 
	}
}
