/*
 * Runs a touch-driven gun: touches aim the launcher, and shots spawn projectiles from the muzzle
 * while a magazine for each level counts down and refills after a reload delay. FireWeapon spawns
 * bulletsPerShot projectiles, plays sound and animation, ejects a shell and spawns a muzzle
 * effect. In burst mode, a coroutine repeats this for the rest of the burst. Spent shells are
 * pooled: each shell's RecycleObject hands it back through BulletShellRecycleHandler into a queue
 * that PopBulletShell draws from and OnDestroy empties. The per-level arrays are indexed by
 * weaponLevel, so each needs an entry for every level in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPSGunWeaponManager : FPSWeaponManager {
	public Transform muzzleTransform;
	public bool attachMuzzleFlashToMuzzle = false;
    public GameObject bulletShellPrefab;
    public Transform bulletShellPopTransform;
    public float bulletShellPopForce = 10;
    public float bulletShellPopTorque = 20;
    public float bulletShellLifetime = 10;
    public GameObject[] shotPSOnBulletCreationPrefab = new GameObject[2];
    public AudioClip clipReloadSound;
    /// <summary>
    /// This is the radius of the random x/y scatter added to each projectile's target, for each
    /// level.
    /// </summary>
    public float[] accuracyOffset = new float[2] { 0.02f, 0.02f };
    public bool popBulletShellsInfrontOfGun = true;

    /// <summary>
    /// Holds shells that have finished their lifetime, reused first-in, first-out before any new
    /// shell is instantiated.
    /// </summary>
    protected Queue<RecycleObject> bulletShellRecycleQueue = new Queue<RecycleObject>();
    public int[] ammoCount = new int[2] { 30, 30 };
	/// <summary>
	/// The magazine is filled on selection and when a reload finishes. While it is zero, FireWeapon
	/// spawns nothing.
	/// </summary>
	protected int ammoLeft = 0;
	public float[] reloadTime = new float[2] { 2, 2 };
	/// <summary>
	/// Stays positive while a reload is running. ReloadWeapon sets it and Update counts it down.
	/// </summary>
	protected float ammoReloadTimer = 0;

    public bool isBurstFire = false;
    public int[] shotsPerBurst = new int[2] { 3, 3 };
    public float[] timeBetweenBurstShots = new float[2] { 0.02f, 0.02f };
    public int bulletsPerShot = 1;

    public AudioClip gunFireSound;
    public AudioClip pumpSound;
    public bool doSideViewRotation = false;
    public Transform gunPointingTransform;
    protected Vector3 pointingOffset = Vector3.zero;
    public float maxRotation = 35f;
    public float minRotation = -20f;
    
    public override void SelectWeapon () {
		base.SelectWeapon ();
		ammoLeft = ammoCount [weaponLevel];
	}

	protected override void Update () {
		base.Update ();

		if (ammoReloadTimer > 0) {
			ammoReloadTimer -= Time.deltaTime;
			// The magazine refills on the frame the timer crosses zero. For example, a 2 s reload
			// at 60 fps refills after about 120 frames.
			if (ammoReloadTimer <= 0) {
				ammoLeft = ammoCount [weaponLevel];
			}
		}
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Pooled shells are idle children of nothing, so they are destroyed here along with the
        // manager. Entries that are already destroyed compare equal to null and are skipped.
        while (bulletShellRecycleQueue.Count > 0)
        {
            RecycleObject recycleScript = bulletShellRecycleQueue.Dequeue();
            if (recycleScript != null)
            {
                Destroy(recycleScript.gameObject);
            }
        }
    }

    public override void TouchAction (TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition) {
		if (!enabled)
			return;

		touchedThisFrame = true;
		bool doFireWeapon = false;
		bool isAutoFire = false;
		// A tap fires when it is released (Ended), if single fire is allowed. A held, moving touch
		// fires only after autoFireTimer, primed here with the initial delay, has reached zero.
		if (touchType == TouchType.Began) {
			autoFireTimer = coolDownInitialAutoFire;
		} else if (touchType == TouchType.Moved) {
			if (canAutoFire && autoFireTimer <= 0) {
				doFireWeapon = true;
				isAutoFire = true;
			}
		} else if (touchType == TouchType.Ended) {
			if (canSingleFire) {
				doFireWeapon = true;
			}
		}
		
		// OPTIONALLY Update origin position in a gun-type weapon (player moves where their hands are)
		if (updateOriginX) {
			originPosition.x = touchPosition.x;
		}
		
		UpdateLauncherPosition (touchPosition);
		UpdateLauncherRotation (touchPosition);
		
		if (doFireWeapon) {
			// Double check the cooldown
			if (doFireWeapon && coolDownTimer <= 0) {
				// A click gets the longer click cooldown and auto fire gets the auto-fire
				// cooldown, both read for the current level.
				coolDownTimer = (!isAutoFire) ? coolDownClick [weaponLevel] : coolDownAutoFire [weaponLevel];
				FireWeapon (touchPosition, isAutoFire);
			}
		}
	}

	protected override void UpdateLauncherRotation (Vector3 targetPosition) {
		if (doSideViewRotation) {
			// The target is pushed 10 units along the pointing transform's up before aiming.
			pointingOffset = gunPointingTransform.rotation * (10 * Vector3.up);

			// hmm, need to project onto "screen" plane
			targetPosition = Camera.main.WorldToScreenPoint (targetPosition);
			targetPosition = Singleton<FPSCamera>.instance.camera.ScreenToWorldPoint (targetPosition);
			targetPosition += pointingOffset;
			targetPosition.z = 0;
			// Zeroing the x and y components leaves a rotation about z only. Quaternion.Lerp below
			// normalises the result.
			Quaternion newRotation = Quaternion.LookRotation (targetPosition - gunPointingTransform.position, Vector3.back);
			newRotation.x = 0;
			newRotation.y = 0;

			// Adding this difference makes the pointing transform, rather than the launcher's own
			// origin, face the target.
			Vector3 deltaRotation = transform.rotation.eulerAngles - gunPointingTransform.rotation.eulerAngles;

			newRotation *= Quaternion.Euler(deltaRotation);
			newRotation.x = 0;
			newRotation.y = 0;

			Quaternion lerpRotation = Quaternion.Lerp (transform.rotation, newRotation, Time.deltaTime * speedRotation);
			
			Vector3 eulerAngle = lerpRotation.eulerAngles;
			
			// eulerAngles returns 0 to 360, so values over 180 are made negative before clamping.
			// For example, 350 becomes -10 and stays as is, while 300 becomes -60 and is clamped
			// to -20.
			if (eulerAngle.z > 180) {
				eulerAngle.z -= 360;
			}
			if (eulerAngle.z < minRotation) {
				eulerAngle.z = minRotation;
			}
			if (eulerAngle.z > maxRotation) {
				eulerAngle.z = maxRotation;
			}
			transform.rotation = Quaternion.Euler(eulerAngle);
		} else {
			base.UpdateLauncherRotation (targetPosition);
		}
	}

    protected override void FireWeapon(Vector3 targetPosition, bool isAutoFire)
    {

        WeaponScript weapon = null;
        // The muzzle is projected from the FPS camera's world into the main camera's world through
        // screen space, so projectiles start where the muzzle appears on screen.
        Vector3 muzzlePos = Singleton<FPSCamera>.instance.camera.WorldToScreenPoint(muzzle.position);
        muzzlePos = Camera.main.ScreenToWorldPoint(muzzlePos);

        // With an empty magazine nothing spawns, but the burst and reload logic below still runs.
        if (ammoLeft > 0)
        {
            // Each bullet gets its own scatter, up to accuracyOffset units from the target; with
            // 0.02, that is within 0.02 units.
            for (int i = 0; i < bulletsPerShot; i++)
            {
                weapon = CreateWeapon(muzzlePos, transform.rotation);
                if (weapon != null && weapon is FPSWeaponScript)
                {
                    ((FPSWeaponScript)weapon).LaunchWeapon(muzzlePos, targetPosition + (Vector3)(accuracyOffset[weaponLevel] * (Random.insideUnitCircle)));
                }
            }

            if (weapon != null)
            {
                AudioController.instance.PlaySound(gunFireSound, transform.position);
                // One round is used per trigger pull, however many bullets the shot spawned.
                ammoLeft--;

                coolDownTimer = (!isAutoFire) ? coolDownClick[weaponLevel] : coolDownAutoFire[weaponLevel];

                FireWeaponAnimation();
                PopBulletShell();
                // The pump sound plays a third of the auto-fire cooldown after the shot.
                Invoke("PlayPumpSound", coolDownAutoFire[weaponLevel] / 3f);

                GameObject shotPS = shotPSOnBulletCreationPrefab[weaponLevel];
                if (shotPS != null)
                {
                    Vector3 position = muzzleTransform.position;
                    // The muzzle effect is placed at z = 1.
                    position.z = 1;

                    GameObject ps = Singleton<StageController>.instance.CreateManagedPS(shotPS, position, muzzleTransform.rotation);
                    if (attachMuzzleFlashToMuzzle)
                    {
                        ps.transform.parent = muzzleTransform;
                    }
                }
            }
        }
        
	    // In burst mode, the first shot has already fired here and the coroutine fires
	    // shotsPerBurst - 1 more, then decides on reloading. Otherwise a reload starts as soon as
	    // the magazine is empty and no reload is running.
	    if (isBurstFire)
        {
            FireBurstShots(targetPosition, isAutoFire, shotsPerBurst[weaponLevel] - 1);
        } 
	    else if (ammoLeft <= 0 && ammoReloadTimer <= 0)
	    {
	        ReloadWeapon();
	    }
    }

    public virtual void FireBurstShots(Vector3 targetPosition, bool isAutoFire, int burstShots)
    {
        StartCoroutine(DoFireBurstShots(targetPosition, isAutoFire, burstShots));
    }
    private IEnumerator DoFireBurstShots(Vector3 targetPosition, bool isAutoFire, int burstShots)
    {
        // Each burst shot first waits timeBetweenBurstShots, and the loop stops early if the
        // magazine runs dry. With 3 shots per burst and a 0.02 s gap, two more shots follow at
        // 0.02 s and 0.04 s. These shots leave coolDownTimer and the pump sound alone.
        for (int i = 0; i < burstShots && ammoLeft > 0; i++)
        {
            yield return new WaitForSeconds(timeBetweenBurstShots[weaponLevel]);

            WeaponScript weapon = null;
            Vector3 muzzlePos;
            for (int j = 0; j < bulletsPerShot; j++)
            {
                muzzlePos = Singleton<FPSCamera>.instance.camera.WorldToScreenPoint(muzzle.position);
                muzzlePos = Camera.main.ScreenToWorldPoint(muzzlePos);
                weapon = CreateWeapon(muzzlePos, transform.rotation);
                if (weapon != null && weapon is FPSWeaponScript)
                {
                    ((FPSWeaponScript)weapon).LaunchWeapon(muzzlePos, targetPosition + (Vector3)(accuracyOffset[weaponLevel] * (Random.insideUnitCircle)));
                }
            }

            if (weapon != null)
            {
                AudioController.instance.PlaySound(gunFireSound, transform.position);
                ammoLeft--;

                FireWeaponAnimation();
                PopBulletShell();

                GameObject shotPS = shotPSOnBulletCreationPrefab[weaponLevel];
                if (shotPS != null)
                {
                    Vector3 position = muzzleTransform.position;
                    position.z = 1;
                    GameObject ps = Singleton<StageController>.instance.CreateManagedPS(shotPS, position, muzzleTransform.rotation);
                    if (attachMuzzleFlashToMuzzle)
                    {
                        ps.transform.parent = muzzleTransform;
                    }
                }
            }
        }

        if (ammoLeft <= 0 && ammoReloadTimer <= 0)
        {
            ReloadWeapon();
        }

        // This is a hook for subclasses that runs after the burst and the reload check.
        DoneFireBurstShots();
    }

    protected virtual void DoneFireBurstShots()
    {
    }

    public GameObject PopBulletShell() {
        if (bulletShellPrefab == null || bulletShellPopTransform == null)
            return null;

        Vector3 position = bulletShellPopTransform.position;
        // The shell is placed 0.01 units in front of or behind the gun on z.
        position.z = (popBulletShellsInfrontOfGun) ? (transform.position.z - 0.01f) : (transform.position.z + 0.01f);

        // The shell takes only the gun's roll about z.
        float z = transform.rotation.eulerAngles.z;
        Quaternion rotation = Quaternion.Euler(Vector3.forward * z);

        GameObject shell = null;

        // A pooled shell is reused, and Recycle schedules its return to the pool after
        // bulletShellLifetime. A null entry falls through to a new instance.
        if (bulletShellRecycleQueue.Count > 0)
        {
            RecycleObject recycleScript = bulletShellRecycleQueue.Dequeue();
            if (recycleScript != null)
            {
                shell = recycleScript.Get(position, rotation);
                recycleScript.Recycle(bulletShellLifetime);
            }
        }

        if (shell == null)
        {
            shell = Instantiate(bulletShellPrefab, position, rotation) as GameObject;

            RecycleObject recycleScript = shell.GetComponent<RecycleObject>();
            if (recycleScript != null)
            {
                // A new shell is given the recycle handler so that it returns to this pool when
                // its lifetime ends.
                recycleScript.Init(BulletShellRecycleHandler);
                recycleScript.Recycle(bulletShellLifetime);
            }
        }

        if (shell != null)
        {
            Singleton<WeaponController>.instance.RegisterWeapon(shell);

            Rigidbody shellBody = shell.GetComponent<Rigidbody>();
            if (shellBody != null)
            {
                shell.transform.parent = transform;
                // The sideways kick goes left when the pop point sits at negative local x,
                // otherwise right, at 40 to 60% of the pop force. The upward kick is 90 to 110% of
                // the pop force.
                shellBody.AddRelativeForce(((bulletShellPopTransform.localPosition.x < 0) ? Vector3.left : Vector3.right) * bulletShellPopForce * Random.Range(0.4f, 0.6f), ForceMode.VelocityChange);
                shellBody.AddRelativeForce(Vector3.up * bulletShellPopForce * Random.Range(0.9f, 1.1f), ForceMode.VelocityChange);

                // maxAngularVelocity is raised to the torque setting so the random spin about z,
                // up to that value in either direction, is not capped lower.
                shellBody.maxAngularVelocity = bulletShellPopTorque;
                shellBody.angularVelocity = Vector3.forward * Random.Range(-bulletShellPopTorque, bulletShellPopTorque);
                shell.transform.parent = null;
            }
        }

        return shell;
    }

    protected virtual void BulletShellRecycleHandler(RecycleObject recycleScript)
    {
        // Returned shells go into the pool queue.
        if (bulletShellRecycleQueue != null)
        {
            bulletShellRecycleQueue.Enqueue(recycleScript);
        }
        else
        {
            Destroy(recycleScript.gameObject);
        }
    }

    public virtual void ReloadWeapon () {
        // The reload sound plays halfway through the reload. With a 2 s reload, that is at 1 s.
        ammoReloadTimer = reloadTime [weaponLevel];
        Invoke("PlayReloadSound", reloadTime[weaponLevel] / 2f);
	}

    protected virtual void PlayReloadSound()
    {
        AudioController.instance.PlaySound(clipReloadSound, transform.position);
    }
    
    protected virtual void PlayPumpSound()
    {
        AudioController.instance.PlaySound(pumpSound, transform.position);
    }

}
