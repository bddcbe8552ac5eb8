using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Gun that jumps to the touch, aims opposite the drag direction and fires bullets. Arrays indexed
/// by weaponLevel need an entry for every level in use, otherwise an index exception is thrown.
/// </summary>
public class GunWeaponManager : WeaponManager
{
	public bool weaponInFrontOfBoss = true;

	public float touchDistanceOffset = 1;

	public Transform muzzleTransform;

	public GameObject[] shotPSOnBulletCreationPrefab = new GameObject[2];
	public bool attachMuzzleFlashToMuzzle; // if true then parent the flash effect to the muzzle marker object

	public GameObject bulletShellPrefab;
	public Transform bulletShellPopTransform;
	public float bulletShellPopForce = 10f;
	public float bulletShellPopTorque = 20f;
	private float bulletShellLifetime = 20f;

	public float[] accuracyOffset = new float[2];

	public bool popBulletShellsInfrontOfGun = true;

	public int[] ammoCount = new int[2];
	public float[] reloadTime = new float[2];

	public AudioClip clipEjectSound;
	public AudioClip clipReloadSound;
	public float clipEjectForce = 100f;
	public float clipDestroyTime = 10f;
	protected int ammoLeft = 0;
	protected float ammoReloadTimer = 0; // if > 0 then we're reloading the weapon

	public GameObject ammoClip;

	public float[] recoilDist = new float[2];
	public float[] recoilTime = new float[2];
	/// <summary>
	/// Holds Time.time when a recoil began. Any value &lt;= 0 means no recoil, and Ended resets it
	/// to -1.
	/// </summary>
	protected float recoilStart = -1; // if > 0 then we're recoiling
	protected Vector3 recoilDir;
	protected Vector3 recoilOrigin;

	public GameObject shellCover;  // may be null. flips up when fired
	public Transform shellCoverBeginTransform;
	public Transform shellCoverEndTransform;
	public float shellCoverTime = 0.1f;
	protected float shellCoverStart = -1;
	protected Vector3 shellCoverBeginPos;
	protected Vector3 shellCoverEndPos;
	public bool animateShellRotation;
	protected Vector3 shellCoverStartRot;
	protected Vector3 shellCoverEndRot;

	public GameObject triggerGO; // may be null. something that moves to show that the gun fired
	public float triggerSlide = -0.05f;
	public float triggerRotate = -20;
	protected Vector3 triggerStartPos;
	protected Vector3 triggerStartRot;
	

	public bool triggerIsAutoFire = true;
	/// <summary>
	/// A burst always fires its first shot at once. The other shotsPerBurst - 1 shots come from a
	/// coroutine, each one timeBetweenBurstShots after the last. For example, 3 shots at 0.02s take
	/// 0.04s after the first shot.
	/// </summary>
	public bool isBurstFire = false; // gun fires n shots at timer(time between shots) intervals. Timer must be longer than time to complete burst.
	public int[] shotsPerBurst = new int[2] {3,3};
	public float[] timeBetweenBurstShots = new float[2] {0.02f, 0.02f};

	/// <summary>
	/// Set to 1 when the boss head is to the right of the gun and -1 when it is to the left. The
	/// same sign flips the shell and clip eject forces, so they stay mirrored.
	/// </summary>
	protected int flipScale = 1; // used to flip the x scale depending on what side the gun is being controlled from

	protected Queue<RecycleObject> bulletShellRecycleQueue = new Queue<RecycleObject>();// use to recycle the shells

	public override void SelectWeapon ()
	{
		base.SelectWeapon();

		// Selecting the weapon always refills the clip, even in the middle of a reload.
		ammoLeft = ammoCount[weaponLevel];

		// With no marker transforms, the cover animates between zero vectors.
		shellCoverBeginPos = shellCoverBeginTransform != null ? shellCoverBeginTransform.localPosition : Vector3.zero;
		shellCoverEndPos = shellCoverEndTransform != null ? shellCoverEndTransform.localPosition : Vector3.zero;
		shellCoverStartRot = shellCoverBeginTransform != null ? shellCoverBeginTransform.localRotation.eulerAngles : Vector3.zero;
		shellCoverEndRot = shellCoverEndTransform != null ? shellCoverEndTransform.localRotation.eulerAngles : Vector3.zero;

		if (triggerGO != null) {
			triggerStartPos = triggerGO.transform.localPosition;
			triggerStartRot = triggerGO.transform.localRotation.eulerAngles;
		}
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();

		if (ammoReloadTimer > 0f)
		{
			ammoReloadTimer -= Time.deltaTime;
			// The clip refills only when the timer crosses zero. Until then ammoLeft stays at 0
			// and FireGun creates no bullets.
			if (ammoReloadTimer <= 0f)
				ammoLeft = ammoCount[weaponLevel];
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// destroy recycled objects
		while (bulletShellRecycleQueue.Count > 0)
		{
			// A shell can be destroyed while it is still queued, so null entries are skipped.
			var script = bulletShellRecycleQueue.Dequeue();
			if (script != null)
				Destroy(script.gameObject);
		}
	}
	
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		bool fire = false;
		bool autoFire = false;
		if (touchType == TouchType.Began)
		{
			// z is cleared so that the boss-to-touch direction lies in the screen plane.
			position.z = 0;
			Vector3 awayFromBoss = Vector3.zero;
			
			// find the nearest boss
			BossScript boss = Singleton<BossController>.instance.GetClosestBoss(position);
			if (boss != null)
			{
				// This points from the touch to the boss head, not away from the boss. The gun is
				// offset by touchDistanceOffset along it and aimed along it.
				Vector3 directionFromBossToTouch = boss.head.transform.position - position;
				awayFromBoss = directionFromBossToTouch.normalized;// the startup vector
				awayFromBoss.z = 0;
			}
			
			// offset position based on touch and position us away from boss a bit
			position.z = weaponInFrontOfBoss ? -0.5f : 0.1f;
			transform.position = position + (awayFromBoss * touchDistanceOffset);
			
			// rotate the launcher
			RotateLauncher(awayFromBoss);
			
			// flip object depending on which side
			if (boss != null)
			{
				// Positive x scale when the boss is to the right of the gun, mirrored otherwise.
				// Only the x sign changes, so the authored magnitude is kept.
				flipScale = boss.head.transform.position.x > transform.position.x ? 1 : -1; 
				Vector3 localScale = transform.localScale;
				localScale.x = flipScale * Mathf.Abs(localScale.x);
				transform.localScale = localScale;
			}
			
			// give a bit of a delay before the user fires automaticaly
			autoFireTimer = coolDownInitialAutoFire;
			
			// initialise recoil
			recoilOrigin = transform.position;
		}
		else if (touchType == TouchType.Moved)
		{
			// rotate the launcher to face touch
			Vector3 aimPosition = position;
			// The aim point is held at the gun's own depth so the aim vector stays 2D.
			aimPosition.z = recoilOrigin.z;
			
			// The gun points from the drag position back toward the start point. The shot goes
			// along this line, away from the finger.
			Vector3 aimVector = recoilOrigin - aimPosition;
			aimVector.z = 0;
			RotateLauncher(aimVector);
			
			// animate recoil
			if (recoilStart > 0)
				AnimateRecoil(-aimVector);// reverse direction
			
			// shell cover
			if (shellCoverStart > 0)
				AnimateShellCover();
			
			// check for auto firing 
			if (canAutoFire && autoFireTimer <= 0f)
			{
				fire = true;
				autoFire = true;
			}
		}
		else if (touchType == TouchType.Ended)
		{	
			// if the touch ended then it was a click where the touch started and ended at the same position
			// NOTE: single clicks aren't necessarily register by the touch object if the touch is only in place for a very short amount of time
			// single fire
			if (canSingleFire)
				fire = true;
		}

		// yield to cooldown
		if (fire && coolDownTimer <= 0f)
		{	
			// reset cooldown
			coolDownTimer = autoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];

			// For the Moved case this uses the gun's current position, which may still be offset
			// by recoil.
			Vector3 fireDirection =  transform.position - position;//opposite way of touch
			fireDirection.z = 0;
			fireDirection = fireDirection.normalized;
			
			// create bullet
			FireGun(fireDirection, autoFire);
		}

		if (touchType == TouchType.Ended)
		{
			// Parking the gun off screen also signals a running burst coroutine to stop firing.
			transform.position = GameConstants.POS_OFF_SCREEN;// move the launcher off screen
			recoilStart = -1; // also cancel any recoil
			shellCoverStart = -1;
		}
	}
	
	protected virtual WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
	{
		WeaponScript bullet = null;

		Vector3 bulletFirePosition = muzzleTransform.position;
		// Bullets spawn at z = 0.1 whatever depth the gun sits at.
		bulletFirePosition.z = 0.1f;
		
		// create bullet
		if (ammoLeft > 0)
			bullet = CreateWeapon(bulletFirePosition, transform.rotation);
			
		if (bullet != null)
		{
			// count the bullet
			ammoLeft--;

			// add some bullet spread
			Rigidbody rb = bullet.GetComponent<Rigidbody>();
			if (rb != null)
			{
				// The spread is a uniform angle in degrees in [-offset, offset]. The same angle
				// rotates both the bullet sprite and its launch velocity, so they stay aligned.
				float randomValue = Random.Range(-accuracyOffset[weaponLevel], accuracyOffset[weaponLevel]);
				Vector3 randomisedAimvector = (Quaternion.Euler(0, 0, randomValue) * aimVector);
				rb.transform.Rotate(0, 0, randomValue);
				// VelocityChange sets speed directly, independent of bullet mass.
				rb.AddForce(minimumLaunchForce * launchForceMultiplier * randomisedAimvector, ForceMode.VelocityChange);
			}
			
			// create bullet shell
			PopBulletShell();
			
			// animate shell cover
			DoShellCover();
			
			// animate recoil
			DoRecoil();

			// animate trigger
			EngageTrigger(!triggerIsAutoFire);
			
			// attach the shotPS to the gun and let the bullet go
			GameObject newShotPSPrefab = shotPSOnBulletCreationPrefab[weaponLevel];
			if (newShotPSPrefab != null)
			{
				Vector3 newPSPosition = muzzleTransform.position;
				newPSPosition.z = -1;
				// Only the z component of the look rotation is kept, so the flash turns in the
				// screen plane. The quaternion is not renormalised afterwards.
				Quaternion rotation = Quaternion.LookRotation(aimVector,Vector3.back);
				rotation.x = 0f; rotation.y = 0f;
				GameObject newShotPS = Singleton<StageController>.instance.CreateManagedPS(newShotPSPrefab, newPSPosition, rotation);
				if (attachMuzzleFlashToMuzzle)
					newShotPS.transform.parent = muzzleTransform;
			}
		}
		
		// check for bulleting shot to fire
		if (isBurstFire)
			FireBurstShots(aimVector, isAutoFire, shotsPerBurst[weaponLevel] - 1);
		else if (ammoLeft <= 0 && ammoReloadTimer <= 0f)
			ReloadWeapon();
		
		return bullet;
	}

	public virtual void FireBurstShots(Vector3 aimVector, bool isAutoFire, int burstShots)
	{
		StartCoroutine(DoFireBurstShots(aimVector, isAutoFire, burstShots));
	}

	IEnumerator DoFireBurstShots(Vector3 aimVector, bool isAutoFire, int burstShots)
	{
		// The burst stops early when the clip runs dry.
		for (int i = 0; i < burstShots && ammoLeft > 0; i++)
		{
			yield return new WaitForSeconds(timeBetweenBurstShots[weaponLevel]);

			// If the touch has ended, the gun is off screen and the rest of the burst is dropped.
			if (transform.position != GameConstants.POS_OFF_SCREEN)
			{
				WeaponScript bullet = null;

				Vector3 bulletFirePosition = muzzleTransform.position;
				bulletFirePosition.z = 0.1f;
				
				// create bullet
				bullet = CreateWeapon(bulletFirePosition, transform.rotation);
				
				if (bullet != null)
				{
					// count the bullet
					ammoLeft--;
					
					// add some bullet spread
					Rigidbody rb = bullet.GetComponent<Rigidbody>();
					if (rb != null)
					{
						float randomValue = Random.Range(-accuracyOffset[weaponLevel], accuracyOffset[weaponLevel]);
						Vector3 randomisedAimvector = (Quaternion.Euler(0, 0, randomValue) * aimVector);
						rb.transform.Rotate(0, 0, randomValue);
						rb.AddForce(minimumLaunchForce * launchForceMultiplier * randomisedAimvector, ForceMode.VelocityChange);
					}
					
					// create bullet shell
					PopBulletShell();
					
					// animate shell cover
					DoShellCover();
					
					// animate recoil
					DoRecoil();
					
					// attach the shotPS to the gun and let the bullet go
					GameObject newShotPSPrefab = shotPSOnBulletCreationPrefab[weaponLevel];
					if (newShotPSPrefab != null)
					{
						Vector3 newPSPosition = muzzleTransform.position;
						newPSPosition.z = -1;
						Quaternion rotation = Quaternion.LookRotation(aimVector,Vector3.back);
						rotation.x = 0f; rotation.y = 0f;
						GameObject newShotPS = Singleton<StageController>.instance.CreateManagedPS(newShotPSPrefab, newPSPosition, rotation);
						if (attachMuzzleFlashToMuzzle)
							newShotPS.transform.parent = muzzleTransform;
					}
				}
			}
			else
				break;
		}	
		
		// check for bulleting shot to fire
		if (ammoLeft <= 0 && ammoReloadTimer <= 0f)
			ReloadWeapon();

		DoneFireBurstShots();
	}
	
	protected virtual void DoneFireBurstShots() {}

	protected virtual void RotateLauncher(Vector3 direction)
	{
		// rotate the gun object
		Quaternion rotation = Quaternion.LookRotation(direction, Vector3.back);
		// Only z of the quaternion is kept, a shortcut for a rotation in the 2D plane.
		rotation.x = 0;
		rotation.y = 0;
		gameObject.transform.rotation = rotation;
	}
	
	protected virtual void DoRecoil()
	{
		// Snaps back to the origin so that rapid shots don't stack offsets.
		transform.position = recoilOrigin;
		recoilStart = Time.time;
	}
	
	protected virtual void AnimateRecoil(Vector3 direction)
	{
		// offset touch position
		recoilDir = direction.normalized;
		recoilDir *= recoilDist[weaponLevel];
		recoilDir.z = 0;
		
		// animate gun recoil beign
		if (Time.time <= (recoilStart + recoilTime[weaponLevel] * 0.1f))
			transform.position = Vector3.Lerp(recoilOrigin, recoilOrigin + recoilDir, (Time.time - recoilStart)/ (recoilTime[weaponLevel] * 0.1f));
		// animate gun recoil end
		else if (Time.time <= recoilStart + recoilTime[weaponLevel])
			transform.position = Vector3.Lerp(recoilOrigin + recoilDir, recoilOrigin, (Time.time - (recoilStart + recoilTime[weaponLevel] * 0.1f))/ (recoilTime[weaponLevel] * 0.9f));
		// recoil ended
		else if (Time.time > recoilStart + recoilTime[weaponLevel])
		{
			transform.position = recoilOrigin;
			recoilStart = -1;
		}	
	}
	
	public virtual GameObject PopBulletShell()
	{
		if (bulletShellPrefab == null || bulletShellPopTransform == null)
			return null;

		Vector3 newPosition = bulletShellPopTransform.position;
		// A small z nudge puts shells just in front of or just behind the gun sprite.
		newPosition.z = popBulletShellsInfrontOfGun ? gameObject.transform.position.z - 0.01f : gameObject.transform.position.z + 0.01f;
		
		// set the rotation of the shell to gun's rotation
		float rotation = transform.rotation.eulerAngles.z;
		Quaternion newRotation = Quaternion.Euler(Vector3.forward * rotation);
		
		// try to use a recycled bullet shell
		GameObject bulletShell = null;
		if (bulletShellRecycleQueue.Count > 0)
		{
			// A shell is dequeued only after its recycle timer fires. Re-arming it keeps it
			// cycling through the queue.
			RecycleObject shellScript = bulletShellRecycleQueue.Dequeue();
			if (shellScript != null)
			{
				bulletShell = shellScript.Get(newPosition, newRotation);
				
				// recycle the shell again
				shellScript.Recycle(bulletShellLifetime);
			}
		}
		
		// if we weren't able to use a bullet shell from the recycleQueue then create a new one
		if (bulletShell == null)
		{
			bulletShell = Instantiate(bulletShellPrefab, newPosition, newRotation) as GameObject;
			
			RecycleObject shellScript = bulletShell.GetComponent<RecycleObject>();
			if (shellScript != null)
			{
				shellScript.Init(BulletShellRecycleHandler);
				shellScript.Recycle(bulletShellLifetime);
			}
		}
		
		if (bulletShell != null)
		{
			// register the shell
			Singleton<WeaponController>.instance.RegisterWeapon(bulletShell);

			// apply forces on the shell
			Rigidbody rb = bulletShell.GetComponent<Rigidbody>();
			if (rb != null)
			{
				// apply the bullet forces on the gun
				bulletShell.transform.parent = transform;
				// The horizontal kick varies by ±10% and the downward kick is 40–60% of the pop
				// force. Both are randomised so shells scatter.
				rb.AddRelativeForce(Vector3.left * bulletShellPopForce * flipScale * Random.Range(0.9f, 1.1f), ForceMode.VelocityChange);// horizontal
				rb.AddRelativeForce(Vector3.down * bulletShellPopForce * Random.Range(0.4f, 0.6f), ForceMode.VelocityChange);// vertical

				// The spin is capped at the same value as the random range, so it cannot exceed
				// the pop torque.
				rb.maxAngularVelocity = bulletShellPopTorque;
				rb.angularVelocity = Vector3.forward * Random.Range(-bulletShellPopTorque, bulletShellPopTorque);

				bulletShell.transform.parent = null;
			}
		}
		
		return bulletShell;
	}
	
	// handle the recycle logic
	protected virtual void BulletShellRecycleHandler(RecycleObject recycleScript)
	{
		// A null queue means the manager is gone, so the shell is destroyed rather than kept.
		if (bulletShellRecycleQueue != null)
			bulletShellRecycleQueue.Enqueue(recycleScript);
		else // if we no longer exist then delete ourself
			Destroy(recycleScript.gameObject);
	}

	protected virtual void DoShellCover()
	{
		if (shellCover != null)
			shellCoverStart = Time.time;
	}

	/// <summary>
	/// This uses the same 10%/90% out-and-back timing as the recoil animation. It runs only from
	/// drag events, so it is not frame-driven.
	/// </summary>
	protected virtual void AnimateShellCover()
	{
		// animate cover beign
		if (Time.time <= (shellCoverStart + shellCoverTime * 0.1f))
			shellCover.transform.localPosition = Vector3.Lerp(shellCoverBeginPos, shellCoverEndPos, (Time.time - shellCoverStart) / (shellCoverTime * 0.1f));
		// animate cover end
		else if (Time.time <= shellCoverStart + shellCoverTime)
			shellCover.transform.localPosition = Vector3.Lerp(shellCoverEndPos, shellCoverBeginPos, (Time.time - (shellCoverStart + shellCoverTime * 0.1f)) / (shellCoverTime * 0.9f));
		// cover ended
		else if (Time.time > shellCoverStart + shellCoverTime)
			shellCover.transform.localPosition = shellCoverBeginPos;

		// rotation
		if (animateShellRotation)
		{
			// animate cover beign
			if (Time.time <= (shellCoverStart + shellCoverTime * 0.1f))
				shellCover.transform.localRotation = Quaternion.Euler(Vector3.Lerp(shellCoverStartRot, shellCoverEndRot, 
			                                                    (Time.time - shellCoverStart) / (shellCoverTime * 0.1f)));
			// animate cover end
			else if (Time.time <= shellCoverStart + shellCoverTime)
				shellCover.transform.localRotation = Quaternion.Euler(Vector3.Lerp(shellCoverEndRot, shellCoverStartRot,
			                                                   (Time.time - (shellCoverStart + shellCoverTime * 0.1f)) / (shellCoverTime * 0.9f)));
			// cover ended
			else if (Time.time > shellCoverStart + shellCoverTime)
				shellCover.transform.localRotation = Quaternion.Euler(shellCoverStartRot);
		}
	}

	public virtual void ReloadWeapon()
	{
		// The timer is set first. Update refills ammo when it expires, independent of the
		// animation.
		ammoReloadTimer = reloadTime[weaponLevel];
		if (ammoClip != null)
			StartCoroutine(executeReloadAnimation());
		else
			Invoke("PlayReloadSound", reloadTime[weaponLevel] * 0.5f);

		// reloading should disengage the trigger
		if (triggerIsAutoFire)
			DisengageTrigger();
	}

	protected virtual void PlayReloadSound()
	{
		AudioController.instance.PlaySound(clipReloadSound, transform.position, 1);
	}

	protected virtual IEnumerator executeReloadAnimation()
	{
		// eject the old clip
		GameObject oldClip = Instantiate(ammoClip);
		
		// make old clip's position and rotation same as the current clip
		Transform clipT = ammoClip.transform;
		Transform oldClipT = oldClip.transform;
		Vector3 originalPos = clipT.localPosition;
		oldClipT.parent = transform;
		oldClipT.localScale = clipT.localScale;
		oldClipT.localPosition = clipT.localPosition;
		oldClipT.rotation = clipT.rotation;
		clipT.position = GameConstants.POS_OFF_SCREEN;
		
		// The ejected clip hangs at the gun for 10% of the reload before it drops. For example, a
		// 1s reload gives a 0.1s hang, then the new clip appears 0.5s after that.
		yield return new WaitForSeconds(reloadTime[weaponLevel] * 0.1f);
		
		// add rigidbody and force and Unparent
		Rigidbody oldClipRigidbody = oldClip.AddComponent<Rigidbody>();
		CapsuleCollider capsuleCollider = oldClip.AddComponent<CapsuleCollider>();
		capsuleCollider.material = Singleton<WeaponController>.instance.itemDropMaterial;
		// Physics is locked to the 2D plane so the clip cannot fall out of the scene depth.
		oldClipRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		oldClipRigidbody.mass = 1;
		oldClipRigidbody.AddRelativeForce(Vector3.down * clipEjectForce * flipScale, ForceMode.VelocityChange);
		oldClipT.parent = null;
		
		//add script to destroy old clip
		AutoDestroyObject script = oldClip.AddComponent<AutoDestroyObject>();
		script.destroyTime = clipDestroyTime;
		Singleton<WeaponController>.instance.RegisterWeapon(oldClip);
		
		// play clip eject sound
		AudioController.instance.PlaySound(clipEjectSound, transform.position, 1);
		
		// wait some time then place the new clip
		yield return new WaitForSeconds(reloadTime[weaponLevel] * 0.5f);
		clipT.localPosition = originalPos;
		
		// play clip reload sound
		AudioController.instance.PlaySound(clipReloadSound, transform.position, 1);
	}

	void EngageTrigger(bool selfDisengage)
	{
		if (triggerGO != null)
		{
			triggerGO.transform.localPosition = triggerStartPos + (triggerSlide * Vector3.up);
			triggerGO.transform.localRotation = Quaternion.Euler(triggerStartRot + (triggerRotate * Vector3.forward));

			if (selfDisengage)
				StartCoroutine(DisengageTriggerSoon(coolDownAutoFire[weaponLevel] / 3));
		}
	}

	IEnumerator DisengageTriggerSoon(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		DisengageTrigger();
	}

	void DisengageTrigger()
	{
		if (triggerGO != null)
		{
			triggerGO.transform.localPosition = triggerStartPos;
			triggerGO.transform.localRotation = Quaternion.Euler(triggerStartRot);
		}
	}
}
