/*
 * Runs a launcher weapon that fires on touch. TouchAction picks a launch direction and spawns a
 * weapon at the touch point, then LaunchWeapon starts two coroutines that wait launcherHoldTime:
 * one spawns a flying javelin bullet carrying that weapon, the other plays the launcher sound and
 * recoil. A scope camera tracks the local boss's head each frame, but only while no launch is in
 * flight. bombCount and exploding are shared between launch and destroy. Each launch raises both,
 * each destroyed weapon lowers the count, and tracking resumes only once the count reaches zero
 * and stays there for postExplosionTime.
 */
using System;
using System.Collections;
using UnityEngine;

public class JavelinLauncherWeaponManager : WeaponManager
{
	/// <summary>
	/// Screen-space placement of the launcher; GetInitialPosition swaps in initialPositionIpad,
	/// which sits 0.3 lower, on iPad.
	/// </summary>
	public Vector3 initialPosition = new Vector3(1.2f, -0.8f, -5f);

	public Vector3 initialPositionIpad = new Vector3(1.2f, -1.1f, -5f);

	public Camera scopeCamera;

	public GameObject scope;

	public GameObject launcher;

	public GameObject javelinBulletPrefab;

	public GameObject javelinShotPS;

	public AudioClip soundLauncherFire;

	public Transform bulletPosition;

	public Transform launcherPSPosition;

	public float explosionGap = 0.3f;

	public float launcherHoldTime = 0.2f;

	public float launcherShotDist = 0.1f;

	public float launcherShotTime = 0.05f;

	public float postExplosionTime = 0.2f;

	/// <summary>
	/// Number of launched weapons not yet destroyed; raised in LaunchWeapon, lowered by
	/// RemoveBombFromSet.
	/// </summary>
	protected int bombCount;

	protected BossScript boss;

	/// <summary>
	/// True while any launch is in flight; while set, Update stops moving the scope camera.
	/// </summary>
	private bool exploding;

	protected float touchBeginTime;

	public AudioClip[] bulletSound;

	/// <summary>
	/// Under auto-aim, a touch must be held this many seconds before its swipe velocity is used
	/// instead of aiming at the nearest boss.
	/// </summary>
	private float AUTO_AIM_TIME = 0.5f;

	/// <summary>
	/// Timings, distance and final scale handed to the bullet's LaunchBullet coroutine.
	/// </summary>
	private float upTime = 0.8f;

	private float waitTime = 0.2f;

	private float downTime = 0.5f;

	private float flyDistance = 12f;

	private float endScale = 0.75f;

	protected override void Awake()
	{
		base.Awake();
		transform.position = GetInitialPosition();
	}

	public override void SelectWeapon()
	{
		base.SelectWeapon();
		base.enabled = true;
		// Cached here and refreshed in Update while null, since the boss may not exist yet when
		// the weapon is selected.
		boss = Singleton<BossController>.instance.GetLocalBoss();
		Vector3 position = GetInitialPosition();
		base.transform.position = position;
	}

	public override void ReselectWeapon()
	{
		base.ReselectWeapon();
		base.enabled = true;
		base.transform.position = GetInitialPosition();
	}

	public override void DeselectWeapon()
	{
		base.DeselectWeapon();
		// Disabling stops Update, so the scope camera stops following the boss while the weapon is
		// parked off screen.
		base.enabled = false;
		base.transform.position = GameConstants.POS_OFF_SCREEN;
	}

	protected override void Update()
	{
		base.Update();
		if (boss == null)
		{
			boss = Singleton<BossController>.instance.GetLocalBoss();
		}
		if (scopeCamera != null && boss != null && !exploding)
		{
			// Keeps the scope camera 15 units behind the boss head along -Z so the head stays in
			// its view.
			scopeCamera.transform.position = boss.head.transform.position + 15f * Vector3.back;
		}
	}

	public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation)
	{
		WeaponScript weaponScript = base.CreateWeapon(spawnPos, rotation);
		if (weaponScript != null && scopeCamera != null)
		{
			// Points the scope at the spawn point's x and y while keeping its own depth; when
			// called from TouchAction, Update leaves it there because LaunchWeapon then sets
			// exploding.
			scopeCamera.transform.position = new Vector3(spawnPos.x, spawnPos.y, scopeCamera.transform.position.z);
		}
		return weaponScript;
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		bool iTapToAutoAim = false;
		bool isAutoFire = false;
		switch (touchType)
		{
		// Began only arms the timers; firing happens on Moved once the auto-fire timer has run
		// down, or on Ended for a single tap.
		case TouchType.Began:
			autoFireTimer = coolDownInitialAutoFire;
			touchBeginTime = Time.time;
			break;
		case TouchType.Moved:
			if (canAutoFire && autoFireTimer <= 0f)
			{
				iTapToAutoAim = true;
				isAutoFire = true;
			}
			break;
		case TouchType.Ended:
			if (canSingleFire)
			{
				iTapToAutoAim = true;
			}
			break;
		}
		// Fire only when one of the cases above asked for it and the shot cooldown has expired.
		if (!iTapToAutoAim || coolDownTimer > 0f)
		{
			return;
		}
		Vector3 launchVector = Vector3.zero;
		if (autoAim)
		{
			// Example: a touch that began at t=1.0 and ends at t=1.3 is short of 1.5, so the swipe
			// is ignored and the shot aims at the closest boss head.
			if (Time.time >= touchBeginTime + AUTO_AIM_TIME)
			{
				launchVector = Singleton<TouchController>.instance.GetTouchVelocity(touchIndex);
			}
			if (launchVector == Vector3.zero)
			{
				BossScript closestBoss = Singleton<BossController>.instance.GetClosestBoss(position);
				if (closestBoss != null)
				{
					// If no boss is found, the vector stays zero.
					Vector3 toBoss = closestBoss.head.transform.position - position;
					launchVector = toBoss.normalized;
				}
			}
		}
		else
		{
			launchVector = Singleton<TouchController>.instance.GetTouchVelocity(touchIndex);
		}
		Quaternion rotation = Quaternion.identity;
		if (autoAim)
		{
			rotation = Quaternion.LookRotation(launchVector, Vector3.back);
			// Only the z and w parts of the look rotation are kept, leaving a turn about the Z
			// axis.
			rotation.x = 0f;
			rotation.y = 0f;
		}
		WeaponScript weaponScript = CreateWeapon(position, rotation);
		if (weaponScript != null)
		{
			// Auto-fire and single taps use separate per-level cooldown tables.
			coolDownTimer = ((!isAutoFire) ? coolDownClick[weaponLevel] : coolDownAutoFire[weaponLevel]);
			LaunchWeapon(weaponScript, launchVector, weaponScript.explosionForce, true);
		}
	}

	protected void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		// RemoveBombFromSet must run when this weapon is destroyed so that bombCount falls back
		// and the camera can reset.
		iWeaponScript.destroyWeaponDelegate = (Action<WeaponScript>)Delegate.Combine(iWeaponScript.destroyWeaponDelegate, new Action<WeaponScript>(RemoveBombFromSet));
		StartCoroutine(LaunchBomb((C4WeaponScript)(object)iWeaponScript));
		StartCoroutine(ActivateLauncher());
		exploding = true;
		bombCount++;
	}

	private void RemoveBombFromSet(WeaponScript iWeaponScript)
	{
		// The reset is delayed, and ResetCamera checks the count again, so a new launch made
		// during the delay keeps exploding set.
		if (--bombCount <= 0)
		{
			StartCoroutine(ResetCamera());
		}
	}

	protected virtual IEnumerator ResetCamera()
	{
		yield return new WaitForSeconds(postExplosionTime);
		if (bombCount == 0)
		{
			exploding = false;
		}
	}

	protected virtual IEnumerator LaunchBomb(C4WeaponScript bomb)
	{
		// Uses the same delay as ActivateLauncher, so the bullet appears as the launcher sound and
		// recoil play.
		yield return new WaitForSeconds(launcherHoldTime);
		GameObject javelinBullet = UnityEngine.Object.Instantiate(javelinBulletPrefab, bulletPosition.transform.position, Quaternion.identity);
		if (javelinBullet != null)
		{
			JavelinLauncherBulletScript bulletScript = javelinBullet.GetComponent<JavelinLauncherBulletScript>();
			if (bulletScript != null)
			{
				// The bullet's flight runs as a coroutine on this manager, with the launched
				// weapon passed in.
				StartCoroutine(bulletScript.LaunchBullet(upTime, waitTime, downTime, flyDistance, endScale, bomb));
			}
		}
	}

	protected virtual IEnumerator ActivateLauncher()
	{
		yield return new WaitForSeconds(launcherHoldTime);
		AudioController.instance.PlaySound(soundLauncherFire, null, 1f);
		if (javelinShotPS != null && launcherPSPosition != null)
		{
			UnityEngine.Object.Instantiate(javelinShotPS, launcherPSPosition.position, Quaternion.identity);
		}
		if (launcher != null)
		{
			// Recoil drops the launcher by launcherShotDist, then after 0.05 s raises it by the
			// same amount, so it ends where it started.
			Utils.MoveBy(launcher, new Vector3(0f, 0f - launcherShotDist, 0f), launcherShotTime);
		}
		yield return new WaitForSeconds(0.05f);
		if (launcher != null)
		{
			Utils.MoveBy(launcher, new Vector3(0f, launcherShotDist, 0f), 0.05f);
		}
	}

	protected Vector3 GetInitialPosition()
	{
		if (GameModel.IsIPad())
		{
			return initialPositionIpad;
		}
		return initialPosition;
	}
}
