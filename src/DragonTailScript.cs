/*
 * Runs the dragon tail hazard. At random intervals between minTimeBetween and maxTimeBetween, it
 * slides in, strikes numOfAttacks more times, then slides out to (-4,0,0). Damage is gated by
 * canHit, which is true only for half-second windows after each strike. A hit clears canHit, so
 * each window damages at most once. Unlocking the feature stops the random loop, runs one attack
 * sequence at once, then restarts the loop.
 */
using UnityEngine;
using System.Collections;

public class DragonTailScript : StageFeatureScript
{
	public LWFSprite lwf;

	public float minTimeBetween;
	public float maxTimeBetween;
	public int numOfAttacks;
	public float timeBetweenAttacks;

	private bool canHit;

	void Start()
	{
		lwf.PlayAnimation("Idle_Tail", LWFAnimationClipType.Loop);
		StartCoroutine("StartTailAttack");
	}

	void Destroy()
	{
		StopCoroutine("StartTailAttack");
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		StartCoroutine(UnlockHelper());		
	}

	IEnumerator UnlockHelper()
	{
		yield return null;
		StopCoroutine("StartTailAttack");

		ComeIn();
		yield return new WaitForSeconds(0.5f);
		canHit = true;
		AudioController.instance.PlaySound(SoundEnum.soundBigImpact);
		yield return new WaitForSeconds(0.5f);
		canHit = false;
		AudioController.instance.PlaySound(SoundEnum.soundBigImpact);

		for(int i = 0; i < numOfAttacks; i ++)
		{			
			// Each strike takes (timeBetweenAttacks - 0.75) + 1.0 s. With timeBetweenAttacks 2,
			// that is 1.25 + 0.5 + 0.5 = 2.25 s per strike.
			yield return new WaitForSeconds(timeBetweenAttacks - 0.75f);
			Attack();
			yield return new WaitForSeconds(0.5f);
			canHit = true;
			yield return new WaitForSeconds(0.5f);			
			canHit = false;
		}

		yield return new WaitForSeconds(1f);
		GoOut();
		StartCoroutine("StartTailAttack");
	}

	public IEnumerator StartTailAttack()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(minTimeBetween, maxTimeBetween));
			ComeIn();
			yield return new WaitForSeconds(0.5f);
			canHit = true;
			AudioController.instance.PlaySound(SoundEnum.soundBigImpact);
			yield return new WaitForSeconds(0.5f);
			canHit = false;
			AudioController.instance.PlaySound(SoundEnum.soundBigImpact);

			for(int i = 0; i < numOfAttacks; i ++)
			{			
				yield return new WaitForSeconds(timeBetweenAttacks - 0.75f);
				Attack();
				yield return new WaitForSeconds(0.5f);
				canHit = true;
				yield return new WaitForSeconds(0.5f);			
				canHit = false;
			}

			yield return new WaitForSeconds(1f);
			GoOut();
		}
	}

	public void ComeIn()
	{
		lwf.PlayAnimation("AttackTail_Tail", LWFAnimationClipType.PlayOnce);
		lwf.QueueAnimation("Idle_Tail", LWFAnimationClipType.Loop);
		Utils.MoveTo(gameObject, Vector3.zero, 0.5f);
	}

	public void GoOut()
	{
		Utils.MoveTo(gameObject, new Vector3(-4,0,0), 0.5f);
	}

	public void Attack()
	{
		lwf.PlayAnimation("AttackTail_Tail", LWFAnimationClipType.PlayOnce);
		lwf.QueueAnimation("Idle_Tail", LWFAnimationClipType.Loop);
	}

	void OnTriggerEnter(Collider iCollider )
	{
		// Entry runs the same check as stay, so a part that is already inside when a window opens
		// can still be hit.
		OnTriggerStay(iCollider);
	}

	void OnTriggerStay(Collider iCollider )
	{
		if(canHit && iCollider.tag == GameConstants.TAG_BODY_PART)
		{
			BodyPart bodyPart = iCollider.GetComponent<BodyPart>();
			BossScript boss = iCollider.GetComponentInParent<BossScript>();
			if(bodyPart != null && boss != null)
			{
				// Deals 10 cut damage, then pushes the part with a fixed (1200,1200) acceleration.
				boss.AttackBoss(10, 3, WoundID.Cut, WeaponID.None, bodyPart, 3, BossActionStateID.Ouch);
				bodyPart.AddForce(new Vector3(1200, 1200, 0), ForceMode.Acceleration);
			}
			
			// canHit is cleared for any tagged contact, even when the part or boss lookup fails,
			// which ends the current window.
			canHit = false;
		}
	}

}
