/*
 * Fires paint projectiles in a colour chosen at random on every select and reload. At level 0 the
 * choice is limited to the first half of splatColors. Each shot spawns bulletsPerShot projectiles
 * at the on-screen muzzle, spreads them by the level's accuracy offset and tints them, then plays
 * sound and effects and spends ammo.
 */
using UnityEngine;
using System;

public class SplatoonGunWeaponManager : FPSGunWeaponManager {
	public Color[] splatColors;
	
	private Color currentColor;
	
	public override void SelectWeapon() {
		// The integer Range has an exclusive upper bound, so 6 colours at level 0 give indices
		// 0–2.
		currentColor = splatColors[UnityEngine.Random.Range(0, weaponLevel <= 0 ? splatColors.Length / 2 : splatColors.Length)];
		
		base.SelectWeapon();
	}
	
	public override void ReloadWeapon() {
		currentColor = splatColors[UnityEngine.Random.Range(0, weaponLevel <= 0 ? splatColors.Length / 2 : splatColors.Length)];
		
		base.ReloadWeapon();
	}

	protected override void FireWeapon(Vector3 targetPosition, bool isAutoFire) {
		WeaponScript ws = null;
		// The muzzle is projected through the FPS camera to screen space, then back through the
		// main camera, so projectiles start where the muzzle appears.
		Vector3 launchVector = Singleton<FPSCamera>.instance.camera.WorldToScreenPoint(muzzle.position);
		launchVector = UnityEngine.Camera.main.ScreenToWorldPoint(launchVector);
		
		if (ammoLeft > 0) {
			for (int ctr = 0; ctr < bulletsPerShot; ctr++) {
				ws = CreateWeapon(launchVector, Quaternion.identity);
				
				if (ws != null && ws is FPSWeaponScript) {
					((FPSWeaponScript)ws).LaunchWeapon(launchVector, targetPosition + (Vector3)(accuracyOffset[weaponLevel] * UnityEngine.Random.insideUnitCircle));

					((SplatoonGunWeaponScript)ws).InitializeColor(currentColor);
				}					
			}		
			
			// ws holds the last projectile created, so sound, ammo use and effects happen once per
			// shot, not once per bullet.
			if (ws != null) {
				AudioController.instance.PlaySound(gunFireSound, transform.position, 1.0f);
				
				ammoLeft--;
				coolDownTimer = isAutoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
				
				FireWeaponAnimation();
				
				PopBulletShell();
				
				// The pump sound plays a third of the auto-fire cooldown after the shot.
				Invoke("PlayPumpSound", coolDownAutoFire[weaponLevel] / 3.0f);
				
				GameObject shotPSPrefab = shotPSOnBulletCreationPrefab[weaponLevel];
				
				if (shotPSPrefab != null) {
					Vector3 psPosition = muzzleTransform.position;
					psPosition.z = 1.0f;
					
					GameObject psGO = Singleton<StageController>.instance.CreateManagedPS(
						shotPSPrefab,
						psPosition,
						muzzleTransform.rotation);
					
					if (attachMuzzleFlashToMuzzle) {
						psGO.transform.parent = muzzleTransform;
					}
				}
			}
		}
		
		// Reloads automatically once empty, provided no reload is already counting down.
		if (ammoLeft <= 0 && ammoReloadTimer <= 0) {
			ReloadWeapon();
		}
	}
}
