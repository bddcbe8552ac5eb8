/*
 * Drives a beam gun that reuses one beam weapon while a touch is held. FireGun creates the beam
 * once and parents it to the muzzle. For each shot with ammo left, it turns on the beam effect,
 * has the beam open its brief hit window and spends one ammo, starting a reload when ammo runs
 * out. Update fades the charge sprites in as the auto-fire wait or reload finishes, and alternates
 * the two gun tips while the beam shows. Releasing the touch hides the beam, stops the charge
 * sound and destroys the beam, so the next shot builds a new one.
 */
using UnityEngine;

public class BeamGunWeaponManager : GunWeaponManager {

    public tk2dSprite chargeLines;
    public tk2dSprite chargeBall;
    public GameObject beamGunPS;

    public GameObject gunTip1, gunTip2;
    private float tipmoveTime;
    private float tipmoveTimer;

    private BeamGunWeaponScript beamWeapon;
    private AudioSource reloadSound;
	
	// Update is called once per frame
	protected override void Update () {
        base.Update();

        // update charge lines and ball alpha based on reload time & cooldown
        if (autoFireTimer > 0f) { // currently waiting for autofire
            // Example: autoFireTimer 0.25 against a 1.0 initial cooldown gives alpha 0.75, so the
            // sprites reach full opacity as the wait ends.
            float alpha = 1 - (autoFireTimer / coolDownInitialAutoFire);
            chargeLines.color = new Color(1f, 1f, 1f, alpha);
            chargeBall.color = new Color(1f, 1f, 1f, alpha);
            autoFireTimer -= Time.deltaTime;
        } else if (ammoReloadTimer > 0f) {
            float alpha = 1 - (ammoReloadTimer / reloadTime[weaponLevel]);
            chargeLines.color = new Color(1f, 1f, 1f, alpha);
            chargeBall.color = new Color(1f, 1f, 1f, alpha);
        }

        // alternate the gun tips while the beam is active
        if (beamGunPS.activeSelf) {
            tipmoveTimer += Time.deltaTime; 
            if (tipmoveTimer > tipmoveTime) {
                // Subtracting instead of zeroing keeps the leftover time, so the toggle rate does
                // not depend on frame length.
                tipmoveTimer -= tipmoveTime;
                if (gunTip1.activeSelf)
                {
                    gunTip1.SetActive(false);
                    gunTip2.SetActive(true);
                }
                else
                {
                    gunTip1.SetActive(true);
                    gunTip2.SetActive(false);
                }
            }
        }
    }


    public override void TouchAction(TouchableObject touchedObject, int touchIndex,
    TouchType touchType, Vector3 position) {
        base.TouchAction(touchedObject, touchIndex, touchType, position);

        // charge up weapon/refill ammo
        if(touchType == TouchType.Began) {
            // play charge sound
            reloadSound = AudioController.instance.PlaySound(clipReloadSound, transform.position);
        }
        // released, stop the charge
        else if (touchType == TouchType.Ended) {
            beamGunPS.SetActive(false);
            if (reloadSound != null) {
                reloadSound.Stop();
            }
            if (beamWeapon != null) {
                // Destroy takes effect later, but Unity's null check treats the destroyed object
                // as null, so FireGun creates a new beam afterwards.
                Destroy(beamWeapon.gameObject);
            }
        }
    }


    protected override void PlayReloadSound() {
        // Keeps the AudioSource so that releasing the touch can stop the sound.
        reloadSound = AudioController.instance.PlaySound(clipReloadSound, transform.position);
    }

    protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire) {

        bool createdorcantcreateweapon = false;

        // check if beam has already been created, only create one if there is none
        if (beamWeapon == null) {
            Vector3 position = muzzleTransform.position;
            position.z = -0.5f;

            WeaponScript weaponScript = CreateWeapon(position, transform.rotation);
            if (weaponScript != null) {
                // Parented to the muzzle with unit local scale, so the beam follows the gun.
                weaponScript.transform.parent = muzzleTransform;
                weaponScript.transform.localScale = Vector3.one;
                beamWeapon = weaponScript.GetComponent<BeamGunWeaponScript>();

                if(beamWeapon != null) {
                    // If the created object has no BeamGunWeaponScript, nothing fires and null is
                    // returned.
                    createdorcantcreateweapon = true;
                    beamWeapon.SetManager(this);
                }
            }
            
        } else {
            // don't create beam, already created
            createdorcantcreateweapon = true;
        }

        // fire the beam

        if (createdorcantcreateweapon) {
            if (ammoLeft > 0) {
                beamGunPS.SetActive(true);
                beamWeapon.FireBeamGun(); // fire beam             
                ammoLeft--;
            }
            // Example: with 1 ammo the shot fires, ammoLeft drops to 0 and the reload starts in
            // the same call; a reload is not restarted while ammoReloadTimer is still running.
            if (ammoLeft <= 0 && ammoReloadTimer <= 0f) {
                ReloadWeapon();
            }

        }        
        return beamWeapon;
    }

    public override void ReloadWeapon() {
        base.ReloadWeapon();
        beamGunPS.SetActive(false);
    }
}
