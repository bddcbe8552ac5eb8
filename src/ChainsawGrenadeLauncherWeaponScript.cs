/*
 * A held chainsaw that also launches grenades. StartAttack starts a coroutine that cycles three
 * blade images with a shrinking delay, and plays a start sound followed half a second later by a
 * looping idle sound. StopAttack stops the cycle and mutes the loop, keeping it for reuse. While
 * attacking, Update launches a grenade along the muzzle's up axis whenever the boss head is beyond
 * distanceFromBossToLaunch and the shot cooldown has run out. Contact with a body part damages it
 * at most once per current blade delay, pushes the part away and sprays blood.
 */
using UnityEngine;
using System.Collections;

public class ChainsawGrenadeLauncherWeaponScript : HeldWeaponScript
{
	public GameObject blade1;
	public GameObject blade2;
	public GameObject blade3;
	public GameObject spinny;
	public AudioClip spinnySound;
	public GameObject grenadeWeaponPrefab;
	public Transform muzzlePosition;
	public float distanceFromBossToLaunch = 1;
	public float launchForce = 10;
	public float[] shotCoolDown = new float[] { 0.4f, 0.3f };
	public GameObject shotPSOnBulletCreationPrefab;
	public float coolDownTimer = 0.25f;
	public Transform bloodPosition;
	public GameObject[] bloodSprayPrefabs;

	private int whichImage = 1;
	private float currentBladeSpeed;
	private float startBladeSpeed = 0.2f;
	private float[] endBladeSpeed = new float[] { 0.07f, 0.07f };
	private float[] bladeAcc = new float[] { 0.05f, 0.05f };
	private float hitCoolDown;
	private AudioSource idleLoop;
	private AudioSource startSound;

	private float headCutPercent = 0.01f;

	protected override void StartAttack()
	{
		base.StartAttack();
		currentBladeSpeed = startBladeSpeed;	// spin up needs to be set here
		// Stopped first so a repeated start never runs two blade loops at once.
		StopCoroutine("SwitchBlade");
		StartCoroutine("SwitchBlade");
		startSound = AudioController.instance.PlayWeaponSound(SoundEnum.ChainsawStart);
		Invoke("StartIdleLoop", 0.5f);
	}
	
	protected override void StopAttack()
	{
		base.StopAttack();
		if (startSound != null)
		{
			startSound.Stop();
		}
		StopCoroutine("SwitchBlade");
		CancelInvoke("StartIdleLoop");
		if (idleLoop != null)
		{
			// Muted rather than stopped; StartIdleLoop reuses this same source and sets its volume
			// back to 1.
			idleLoop.volume = 0;
		}
	}

	private void StartIdleLoop()
	{
		if (idleLoop == null)
		{
			idleLoop = AudioController.instance.PlaySound(SoundEnum.ChainsawIdle, gameObject);
			idleLoop.loop = true;
		}
		idleLoop.volume = 1;
	}

	private IEnumerator SwitchBlade()
	{
		while (true)
		{
			whichImage++;
			if (whichImage > 3)
				whichImage = 1;
			if (whichImage == 1)
			{
				blade1.SetActive(true);
				blade2.SetActive(false);
				blade3.SetActive(false);
			}
			else if (whichImage == 2)
			{
				blade1.SetActive(false);
				blade2.SetActive(true);
				blade3.SetActive(false);
			}
			else if (whichImage == 3)
			{
				blade1.SetActive(false);
				blade2.SetActive(false);
				blade3.SetActive(true);
			}
			// The delay drops by bladeAcc before each wait and is clamped at endBladeSpeed, so the
			// waits run 0.15, 0.1, then 0.07 from then on.
			if (currentBladeSpeed > endBladeSpeed[(int)weaponLevel])
			{
				currentBladeSpeed -= bladeAcc[(int)weaponLevel];
                if (currentBladeSpeed < endBladeSpeed[(int)weaponLevel])
				{
					currentBladeSpeed = endBladeSpeed[(int)weaponLevel];
				}
			}
			yield return new WaitForSeconds(currentBladeSpeed);
		}
	}

	protected override void Update()
	{
		base.Update();
		
        if (hitCoolDown > 0)
            hitCoolDown -= Time.deltaTime;

		// Counts down even when not attacking, so the first grenade after an attack starts can
		// leave at once.
		coolDownTimer -= Time.deltaTime;
		if (boss != null)
		{
			// Offset from the muzzle to the boss head. Grenades launch only when the head is
			// farther away than distanceFromBossToLaunch.
			Vector3 bossPosition = boss.head.transform.position - muzzlePosition.position;
			if (	bossPosition.magnitude > distanceFromBossToLaunch &&
					coolDownTimer < 0 &&
					isAttacking == true)
			{
				GameObject objInstance;
				objInstance = Instantiate(grenadeWeaponPrefab, new Vector3(muzzlePosition.position.x, muzzlePosition.position.y, -0.5f), muzzlePosition.rotation) as GameObject;
				WeaponScript grenade = objInstance.GetComponent<WeaponScript>();
				grenade.InitWeapon((int)weaponLevel);
				Rigidbody rBody = grenade.GetComponent<Rigidbody>();
				if (rBody != null)
				{
					// The muzzle's up axis in world space is the launch direction; VelocityChange
					// ignores the grenade's mass.
					Vector3 direction = muzzlePosition.rotation * Vector3.up;
					rBody.AddForce(launchForce * direction, ForceMode.VelocityChange);
				}
				coolDownTimer = shotCoolDown[(int)weaponLevel];
				// The spinny effect is timed in fractions of the same cooldown. At level 0 (0.4 s)
				// it appears after 0.1 s and hides about 0.133 s later.
				StartCoroutine(DoSpinny(shotCoolDown[(int)weaponLevel]));
				if (shotPSOnBulletCreationPrefab != null)
				{
					Vector3 shotPSPosition = muzzlePosition.position;
					shotPSPosition.z = -1;
					Quaternion shotPSRotation = muzzlePosition.rotation;
					shotPSRotation.x = 0;
					shotPSRotation.y = 0;
					GameObject shotPS = Singleton<StageController>.instance.CreateManagedPS(shotPSOnBulletCreationPrefab, shotPSPosition, shotPSRotation);
					// Parented to the muzzle so the effect follows the weapon.
					shotPS.transform.parent = muzzlePosition;
				}
			}
		}
		
	}


	private IEnumerator DoSpinny(float totesTime)
	{
		yield return new WaitForSeconds(totesTime / 4);
		AudioController.instance.PlaySound(spinnySound, gameObject);
		spinny.SetActive(true);
		yield return new WaitForSeconds(totesTime / 3);
		spinny.SetActive(false);
	}

	protected virtual void OnCollisionStay(Collision collision)
	{
        if (
            collision.gameObject.tag == GameConstants.TAG_BODY_PART &&
            collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr &&
            hitCoolDown <= 0)
        {
            // The hit rate follows the blade speed: once spun up, there is at most one hit per
            // 0.07 s of contact.
            hitCoolDown = currentBladeSpeed;
            BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
			AttackBoss(bodyPart, collision.contacts[0].point);
		}
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
        bool bodyDamaged = base.AttackBoss(bodyPart, position);
        if (bodyDamaged)
        {
            Rigidbody rBody = bodyPart.GetComponent<Rigidbody>();
            if (rBody != null)
            {
                // Pushes the part away from the weapon, harder the farther its centre is, times a
                // random 5 to 15.
                rBody.AddForce((rBody.position - this.transform.position) * Random.Range(5f, 15f), ForceMode.VelocityChange);
            }
			// A random blood prefab is parented to bloodPosition so the spray follows the blade.
			GameObject bloodSpray = Instantiate(bloodSprayPrefabs[Random.Range(0, bloodSprayPrefabs.Length)], bloodPosition.position, bloodPosition.rotation) as GameObject;
			bloodSpray.transform.parent = bloodPosition;
        }
		return bodyDamaged;
	}
}
