/*
 * A held chainsaw that switches its blade sprite between two images, with a delay that shrinks
 * from startBladeSpeed to endBladeSpeed while attacking. It plays a start sound and a looping idle
 * sound, and mutes the loop on stop. Contact with a body part above the collision speed threshold
 * damages it at most once per current blade delay and pushes it away. At weapon level 1, a head
 * hit also has a one-in-a-hundred chance of cutting the head off.
 */
using UnityEngine;
using System.Collections;


public class ChainsawWeaponScript : HeldWeaponScript {


	public tk2dSprite blade;


	private bool blade1 = true; // changes which blade image is used
	private float currentBladeSpeed;
	private float startBladeSpeed = 0.4f;
    private float[] endBladeSpeed = new float[] { 0.02f, 0.02f };
    private float[] bladeAcc = new float[] { 0.1f, 0.2f };
	private float hitCoolDown;
	private AudioSource idleLoop;
	private AudioSource startSound;

	protected override void StartAttack()
	{
		base.StartAttack();
		currentBladeSpeed = startBladeSpeed;	// spin up needs to be set here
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
			if (blade1)
			{
				Utils.ChangeSprite(blade, "ChainsawBlade2");
			}
			else
			{
				Utils.ChangeSprite(blade, "ChainsawBlade1");
			}

			blade1 = !blade1;
			// Level 0 steps 0.4, 0.3, 0.2, 0.1, then 0.02; level 1 steps 0.4, 0.2, then 0.02. The
			// first wait already comes one step down.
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
	}

	protected virtual void OnCollisionStay(Collision collision)
	{
        if ( 
            collision.gameObject.tag == GameConstants.TAG_BODY_PART &&
			collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr && 
            hitCoolDown <= 0)
        {
            // The cooldown equals the current blade delay, so faster blades hit more often, up to
            // 50 times a second at 0.02.
            hitCoolDown = currentBladeSpeed;
            BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
			AttackBoss(bodyPart, collision.contacts[0].point);
			if (weaponLevel == 1 && Random.value < 0.01 && bodyPart.bodyPartType == BodyPartType.Head)
			{
				BodyPartHead head = collision.collider.GetComponent<BodyPartHead>();
				// Either CutOffHead variant is picked with equal odds.
				if (Random.value > 0.5)
				{
					head.CutOffHead(true, 5);
				}
				else
				{
					head.CutOffHead(false, 5);
				}
			}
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
                // Pushes the part away from the weapon, scaled by its distance times a random 1 to
                // 3.
                rBody.AddForce((rBody.position - this.transform.position) * Random.Range(1f, 3f), ForceMode.VelocityChange);
            }
        }
		return bodyDamaged;
	}
}
