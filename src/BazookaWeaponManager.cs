/*
 * Drives a bazooka that shows a loaded rocket shortly before each shot. showBulletTimer counts
 * down in Update, reaching zero bulletAppearTime seconds before the next auto-fire, and once it is
 * at zero a moving touch reveals the rocket. Firing hides the rocket, restarts the timer and
 * spawns smoke at the muzzle.
 */
using UnityEngine;

public class BazookaWeaponManager : GunWeaponManager {
    public GameObject bazookaBullet;
    public float bulletAppearTime;
    public Transform smokePSPosition;
    public GameObject smokePS;

    private float showBulletTimer;

    public override void TouchAction(TouchableObject touchedObject, int touchIndex,
    TouchType touchType, Vector3 position) {
        base.TouchAction(touchedObject, touchIndex, touchType, position);

        if (touchType == TouchType.Began) {
            autoFireTimer = coolDownInitialAutoFire;
            // Example: an initial cooldown of 1.0 and a bulletAppearTime of 0.3 give 0.7, so the
            // rocket appears 0.3 s before the first shot.
            showBulletTimer = coolDownInitialAutoFire - bulletAppearTime;
        } else if (touchType == TouchType.Moved) {
            if (showBulletTimer <= 0f) {
                bazookaBullet.SetActive(true);
            }
        } else if (touchType == TouchType.Ended) {
            bazookaBullet.SetActive(false);
        }
    }

    protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire) {
        bazookaBullet.SetActive(false);
        showBulletTimer = coolDownAutoFire[weaponLevel] - bulletAppearTime;

        if (smokePS != null) {
            Vector3 position = smokePSPosition.position;
            // The smoke is placed at z = -1 and turned toward the aim direction.
            position.z = -1f;
            
            Quaternion rotation = Quaternion.LookRotation(aimVector, Vector3.back);
            rotation.x = 0f;
            rotation.y = 0f;
            GameObject ps = StageController.instance.CreateManagedPS(smokePS, position, rotation);
        }

        return base.FireGun(aimVector, isAutoFire);
    }

    protected override void Update() {
        base.Update();

        if (showBulletTimer > 0f) {
            showBulletTimer -= Time.deltaTime;
        }
    }
}
