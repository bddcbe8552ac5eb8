/*
 * A touch-driven gun that jumps to each new touch, aims at the nearest boss head and fires on drag
 * or release, sometimes swapping a shot for a charged one. When a touch begins, the gun is placed
 * offset from the touch toward the closest boss and turned, along with its charge effects, to face
 * that boss, and the auto-fire timer is primed. Moves re-aim the gun and may auto-fire. An end may
 * single-fire and then sends the gun off screen. When a shot is due and ammoLeft equals 1, a
 * random roll may start DoChargeShot instead; it charges in five steps and then fires
 * chargeShotPrefab away from the last touched position. CreateWeapon also flashes the muzzle
 * briefly.
 */
using UnityEngine;
using System.Collections;

public class BitGunWeaponManager : GunWeaponManager {

    public GameObject chargeShotPrefab;
    public GameObject muzzleFlash;
    public AudioSource chargingSound;
    public ParticleSystem charging1;
    public ParticleSystem charging2;

    /// <summary>
    /// An x of 500 or more means no touch is active; DoChargeShot does not fire in that case.
    /// </summary>
    private Vector3 lastTouchedPosition = 999 * Vector3.one;
    /// <summary>
    /// Counts touches begun, so a charge shot started on release can tell whether a newer touch has
    /// since taken the gun.
    /// </summary>
    private int touchesBegun;

    protected override void Awake() {
        base.Awake();

        muzzleFlash.SetActive(false);
    }

    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {
        bool fire = false;
        bool autoFire = false;

        if (touchType == TouchType.Began) {
            touchesBegun++;
            Vector3 touchPosition = position;
            touchPosition.z = 0.0f;

            Vector3 aimNormal = Vector3.zero;
            BossScript closestBoss = BossController.instance.GetClosestBoss(touchPosition);
            if (closestBoss != null) {
                Vector3 aimVector = closestBoss.head.transform.position - touchPosition;
                aimNormal = aimVector.normalized;
                aimNormal.z = 0.0f;
            }
            // Depth is set only after aiming, so the aim direction stays in the z = 0 plane; -0.5
            // puts the gun in front of the boss and 0.1 behind it.
            touchPosition.z = weaponInFrontOfBoss ? -0.5f : 0.1f;
            transform.position = touchPosition + (aimNormal * touchDistanceOffset);
            RotateLauncher(aimNormal);

            if (closestBoss != null) {
                // flipScale is 1 when the boss head lies right of the gun and -1 otherwise; the
                // charge particles move to the x side away from the boss, and the charging sound
                // object is mirrored the same way.
                flipScale = closestBoss.head.transform.position.x > transform.position.x ? 1 : -1;

                Vector3 newScale = transform.localScale;
                newScale.x = flipScale * Mathf.Abs(newScale.x);
                transform.localScale = newScale;

                charging1.transform.localPosition = new Vector3(-flipScale * Mathf.Abs(charging1.transform.localPosition.x), charging1.transform.localPosition.y, charging1.transform.localPosition.z);
                charging2.transform.localPosition = new Vector3(-flipScale * Mathf.Abs(charging2.transform.localPosition.x), charging2.transform.localPosition.y, charging2.transform.localPosition.z);
                chargingSound.gameObject.transform.localScale = new Vector3(flipScale, 1.0f, 1.0f);
            }

            autoFireTimer = coolDownInitialAutoFire;
            recoilOrigin = transform.position;
            lastTouchedPosition = position;

        } else if (touchType == TouchType.Moved) {
            Vector3 updatedPosition = position;
            updatedPosition.z = recoilOrigin.z;
            // Aims from the drag point back through the touch-start position, so dragging left of
            // the origin aims right.
            Vector3 aimVector = recoilOrigin - updatedPosition;
            aimVector.z = 0.0f;
            RotateLauncher(aimVector);

            if (recoilStart > 0.0f) {
                AnimateRecoil(-aimVector);
            }

            if (shellCoverStart > 0.0f) {
                AnimateShellCover();
            }

            // autoFireTimer is set to coolDownInitialAutoFire at each touch start, which delays
            // the first auto shot of a drag.
            if(canAutoFire && autoFireTimer <= 0.0f) {
                fire = canAutoFire;
                autoFire = true;
            }
        }
        else if(touchType == TouchType.Ended && canSingleFire) {
            fire = canSingleFire;
        }

        if (fire && coolDownTimer <= 0.0f) {
            if(ammoLeft == 1.0f) {
                // The charge chance is 25% at weapon level 0 and 50% at any higher level. A drag
                // passes -1, which never equals touchesBegun, so a charge started by auto-fire
                // never parks the gun.
                if (Random.value < (weaponLevel == 0 ? 0.25f : 0.5f)) {
                    StartCoroutine(DoChargeShot(touchType == TouchType.Ended ? touchesBegun : -1));
                    // Returns early so the normal shot and cooldown are skipped; DoChargeShot sets
                    // its own cooldown, and parks the gun after a charge that a released touch began.
                    return;
                }
            }
            // The per-level cooldown comes from the auto-fire table or the click table, depending
            // on how the shot was triggered.
            coolDownTimer = autoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];

            // Fires from the touch point through the gun, matching the drag aim above.
            Vector3 fireAim = (transform.position - position);
            fireAim.z = 0.0f;
            fireAim = fireAim.normalized;
            FireGun(fireAim, autoFire);
        }

        lastTouchedPosition = position;

        if(touchType == TouchType.Ended) {
            transform.position = GameConstants.POS_OFF_SCREEN;
            recoilStart = -1.0f;
            shellCoverStart = -1.0f;

            // Restores the no-touch marker that DoChargeShot checks.
            lastTouchedPosition = 999 * Vector3.one;
        }
    }

    private IEnumerator DoChargeShot(int parkAfterTouch) {
        float singleChargeTime = 0.15f;
        int charges = 5;
        // Covers the whole charge plus one auto-fire cooldown, for example 5 × 0.15 = 0.75 s plus
        // coolDownAutoFire at this level, so no normal shot fires during the charge.
        coolDownTimer = charges * singleChargeTime + coolDownAutoFire[weaponLevel];

        charging1.Play();
        charging2.Play();
        for(int i = 0; i < charges; i++) {
            // Pitch rises with each step: 1.0, 1.1, 1.2, 1.3, 1.4.
            chargingSound.pitch = 1.0f + (i * 0.1f);
            chargingSound.Play();
            charging1.Emit(5);
            charging2.Emit(5);
            yield return new WaitForSeconds(singleChargeTime);
        }

        charging1.Stop();
        charging2.Stop();

        // A touch that ended after the charge began has reset lastTouchedPosition to 999, so the
        // charge does not fire. A charge started by the release itself returned before that reset,
        // so it still fires.
        if(lastTouchedPosition.x < 500) {
            Vector3 rocketPos = muzzleTransform.position;
            rocketPos.z = 0.1f;
            WeaponScript chargeShotWeaponScript = null;
            GameObject fireWeapon = Instantiate(chargeShotPrefab, rocketPos, transform.rotation) as GameObject;
            chargeShotWeaponScript = fireWeapon.GetComponent<WeaponScript>();
            chargeShotWeaponScript.InitWeapon(weaponLevel);

            Vector3 aimVec = (transform.position - lastTouchedPosition);
            aimVec.z = 0.0f;
            aimVec = aimVec.normalized;

            // fire the gun
            if (chargeShotWeaponScript != null) {
                Rigidbody fireRigidbody = chargeShotWeaponScript.GetComponent<Rigidbody>();
                if (fireRigidbody != null) {
                    // A random angle within plus or minus accuracyOffset for this level turns both
                    // the launch direction and the projectile itself.
                    float inAccuracy = UnityEngine.Random.Range(-accuracyOffset[weaponLevel], accuracyOffset[weaponLevel]);
                    Vector3 accuracyOffsetVector = Quaternion.Euler(0, 0, inAccuracy) * aimVec;
                    fireRigidbody.transform.Rotate(0, 0, inAccuracy);
                    fireRigidbody.AddForce(minimumLaunchForce * launchForceMultiplier * accuracyOffsetVector, ForceMode.VelocityChange);
                }

                DoRecoil();
            }
        }

        // Ammo is spent even when the charge did not fire.
        ammoLeft -= 1;
        if (ammoLeft <= 0 && ammoReloadTimer <= 0.0f) {
            ReloadWeapon();
        }

        // That touch is over, so the gun leaves the screen as at the end of any touch, unless a
        // new touch has begun since.
        if (parkAfterTouch == touchesBegun) {
            transform.position = GameConstants.POS_OFF_SCREEN;
            recoilStart = -1.0f;
            shellCoverStart = -1.0f;
            lastTouchedPosition = 999 * Vector3.one;
        }
    }

    public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {
        StartCoroutine(FlashMuzzle());
        return base.CreateWeapon(spawnPos, rotation);
    }

    private IEnumerator FlashMuzzle() {
        muzzleFlash.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        muzzleFlash.SetActive(false);
    }
}
