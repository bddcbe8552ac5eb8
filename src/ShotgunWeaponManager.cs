/*
 * A pump shotgun. Each shot spends one ammo and launches bulletsPerShot pellets with random spread
 * and speed, after which a non-automatic gun schedules a pump. The pump only animates while a
 * touch is moving, because TouchAction calls ExecutePump. ExecutePump moves the pump out and back
 * over pumpTime, playing the pump sound once and ejecting one shell on the way back. Reloading
 * runs as a coroutine that plays one shell sound per bullet and then pumps.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShotgunWeaponManager : GunWeaponManager
{
	public bool isAutomatic;

	public int bulletsPerShot = 8;

	public AudioClip gunFireSound;

	public AudioClip reloadSound;

	public AudioClip pumpSound;

	public GameObject pump;

	public float pumpDist = 1f;

	protected Vector3 pumpDir;

	protected Vector3 pumpOrigin;

	public float[] pumpTime = new float[2];

	public float[] pumpDelay = new float[2];

	protected bool shellEjected;

	protected bool pumpAudioPlayed;

	protected float pumpStart = -1f;

	public override void SelectWeapon()
	{
		base.SelectWeapon();
		// Captures the pump's rest position, which every pump reset returns to.
		this.pumpOrigin = ((this.pump == null) ? Vector3.zero : this.pump.transform.localPosition);
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		base.TouchAction(touchedObject, touchIndex, touchType, position);
		if (touchType == TouchType.Moved)
		{
			// pumpStart is -1 when no pump is pending, so a moving touch does nothing then.
			if (this.pumpStart > 0f)
			{
				this.ExecutePump();
			}
		}
		else if (touchType == TouchType.Ended && this.pump != null)
		{
			// Lifting the finger snaps the pump home, but a pending pump resumes on the next move.
			this.pump.transform.localPosition = this.pumpOrigin;
		}
	}

	protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
	{
		WeaponScript weaponScript = null;
		if (this.ammoLeft > 0)
		{
			for (int i = 0; i < this.bulletsPerShot; i++)
			{
				Vector3 position = this.muzzleTransform.position;
				position.z = 0.1f;
				weaponScript = this.CreateWeapon(position, base.transform.rotation);
				Rigidbody component;
				if (weaponScript == null)
				{
					component = null;
				}
				else
				{
					component = weaponScript.GetComponent<Rigidbody>();
				}
				Rigidbody rigidbody = component;
				if (rigidbody != null)
				{
					// Each pellet turns by its own random angle within the level's accuracyOffset
					// and gets 80% to 100% of the full launch speed as a velocity change.
					float z = UnityEngine.Random.Range(-this.accuracyOffset[this.weaponLevel], this.accuracyOffset[this.weaponLevel]);
					Vector3 vector = Quaternion.Euler(0f, 0f, z) * aimVector;
					rigidbody.transform.Rotate(0f, 0f, z);
					rigidbody.AddForce(this.minimumLaunchForce * this.launchForceMultiplier * vector * UnityEngine.Random.Range(0.8f, 1f), ForceMode.VelocityChange);
				}
			}
			// One ammo is spent per shot however many pellets fly, and the returned script is the
			// last pellet's.
			this.ammoLeft--;
			this.DoRecoil();
			if (!this.isAutomatic)
			{
				this.DoPump(this.pumpDelay[this.weaponLevel], true);
			}
			GameObject gameObject = this.shotPSOnBulletCreationPrefab[this.weaponLevel];
			if (gameObject != null)
			{
				Vector3 position2 = this.muzzleTransform.position;
				position2.z = -1f;
				Quaternion q = Quaternion.LookRotation(aimVector, Vector3.back);
				q.x = 0f;
				q.y = 0f;
				Singleton<StageController>.instance.CreateManagedPS(gameObject, position2, q);
			}
			AudioController.instance.PlaySound(this.gunFireSound, base.transform.position, 1f);
		}
		if (this.ammoLeft <= 0 && this.ammoReloadTimer <= 0f)
		{
			this.ReloadWeapon();
		}
		return weaponScript;
	}

	public override void ReloadWeapon()
	{
		// A large placeholder keeps the timer positive, so the check in FireGun cannot start a
		// second reload before the coroutine sets the real value.
		this.ammoReloadTimer = 999999f;
		base.StartCoroutine(this.executeReloadAnimation());
	}

	protected override IEnumerator executeReloadAnimation()
	{
		float endDelay = 0.3f;
		// Bullet loading fills the reload time left after the end delay and the pump. With
		// reloadTime 2, pumpTime 0.5 and ammoCount 6, each bullet takes (2 - 0.3 - 0.5) / 6 = 0.2
		// seconds. With a pump, the final timer of 0.8 brings the total to 2.
		float reloadTimePerBullet = (this.reloadTime[this.weaponLevel] - endDelay - this.pumpTime[this.weaponLevel]) / (float)this.ammoCount[this.weaponLevel];
		for (int i = 0; i < this.ammoCount[this.weaponLevel]; i++)
		{
			this.DoShellCover();
			AudioController.instance.PlaySound(this.reloadSound, base.transform.position, 1f);
			yield return new WaitForSeconds(reloadTimePerBullet);
		}
		if (this.pump != null)
		{
			this.DoPump(0f, false);
			this.ammoReloadTimer = this.pumpTime[this.weaponLevel] + endDelay;
		}
		else
		{
			this.ammoReloadTimer = endDelay;
		}
		yield break;
	}

	protected virtual void DoPump(float delay, bool ejectShell)
	{
		if (this.pump == null)
		{
			return;
		}
		this.pump.transform.localPosition = this.pumpOrigin;
		this.pumpStart = Time.time + delay;
		this.pumpDir = Vector3.down * this.pumpDist;
		// A reload passes false, which marks the shell as already ejected so none pops.
		this.shellEjected = !ejectShell;
		this.pumpAudioPlayed = false;
	}

	protected virtual void ExecutePump()
	{
		if (this.pump == null)
		{
			return;
		}
		// Phases with pumpTime 0.4 starting at time 10: the pump moves out until 10.2 and back
		// until 10.4. From 10.4 on it snaps home and clears pumpStart.
		if (Time.time < this.pumpStart)
		{
			return;
		}
		if (Time.time < this.pumpStart + this.pumpTime[this.weaponLevel] * 0.5f)
		{
			this.pump.transform.localPosition = Vector3.Lerp(this.pumpOrigin, this.pumpOrigin + this.pumpDir, (Time.time - this.pumpStart) / (this.pumpTime[this.weaponLevel] * 0.5f));
			if (!this.pumpAudioPlayed)
			{
				this.pumpAudioPlayed = true;
				AudioController.instance.PlaySound(this.pumpSound, base.transform.position, 1f);
			}
		}
		else if (Time.time < this.pumpStart + this.pumpTime[this.weaponLevel])
		{
			this.pump.transform.localPosition = Vector3.Lerp(this.pumpOrigin + this.pumpDir, this.pumpOrigin, (Time.time - (this.pumpStart + this.pumpTime[this.weaponLevel] * 0.5f)) / (this.pumpTime[this.weaponLevel] * 0.5f));
			if (!this.shellEjected)
			{
				this.shellEjected = true;
				this.PopBulletShell();
				this.DoShellCover();
			}
		}
		else if (Time.time >= this.pumpStart + this.pumpTime[this.weaponLevel])
		{
			this.pump.transform.localPosition = this.pumpOrigin;
			this.pumpStart = -1f;
		}
	}
}
