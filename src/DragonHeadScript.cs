/*
 * Runs the dragon head's fire-breath cycle. After an initial wait of timeAway, it repeatedly
 * slides in, plays the attack with the body, emits fire particles and ten physics bullets, then
 * slides back. The repeat period is timeAway plus timeSleeping for each enabled sleep flag, which
 * matches the optional waits inside the cycle. Unlocking the feature cancels the pending start and
 * any running schedule, then starts the cycle at once.
 */
using UnityEngine;
using System.Collections;

public class DragonHeadScript : StageFeatureScript
{
	public LWFSprite lwf;
	public DragonBodyScript bodyScript;
	public ParticleSystem firePS;
	public ParticleSystem innerFirePS;
	public bool sleepBeforeBreath = false;
	public bool sleepAfterBreath = false;
	public float timeAway;
	public float timeSleeping;
	public GameObject fireBulletPrefab;

	void Awake()
	{
		// Fire emission starts off and is switched on only during the breath.
		firePS.enableEmission = false;
		innerFirePS.enableEmission = false;
	}


	void Start()
	{
		lwf.PlayAnimation("Idle_Head", LWFAnimationClipType.Loop);
		StartCoroutine("DelayStart");
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		StartCoroutine(UnlockHelper());
	}

	IEnumerator UnlockHelper()
	{
		yield return null;		
		StopCoroutine("DelayStart");

		// Cancelling the old schedule keeps two repeating invokes from overlapping after unlock.
		CancelInvoke("StartBreathFire");

		// Example: timeAway 5, timeSleeping 2 and both sleep flags on give a 9 s period.
		float repeatTime = timeAway;
		if(sleepBeforeBreath)
		{
			repeatTime += timeSleeping;
		}

		if(sleepAfterBreath)
		{
			repeatTime += timeSleeping;
		}
		
		InvokeRepeating("StartBreathFire", 0, repeatTime);
	}

	IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(timeAway);
		
		float repeatTime = timeAway;
		if(sleepBeforeBreath)
		{
			repeatTime += timeSleeping;
		}
		
		if(sleepAfterBreath)
		{
			repeatTime += timeSleeping;
		}

		InvokeRepeating("StartBreathFire", 0, repeatTime);
	}

	void Destroy()
	{
		StopCoroutine("DelayStart");
		StopCoroutine("StartBreathFireEnum");
	}

	void StartBreathFire()
	{
		StartCoroutine("StartBreathFireEnum");
	}

	IEnumerator StartBreathFireEnum()
	{
		if(sleepBeforeBreath)
		{
			yield return new WaitForSeconds(timeSleeping);
			Utils.MoveTo(gameObject, Vector3.zero, 1f);
		}
		else
		{
			Utils.MoveTo(gameObject, Vector3.zero, 0.5f);
		}

		lwf.PlayAnimation("AttackHead_Head", LWFAnimationClipType.PlayOnce);
		bodyScript.Attack();
		lwf.QueueAnimation("Idle_Head", LWFAnimationClipType.Loop);

		yield return new WaitForSeconds(1.2f);

		AudioController.instance.PlaySound(SoundEnum.DragonGrowl);
		AudioController.instance.PlaySound(SoundEnum.soundStage12Feature1);
		firePS.enableEmission = true;
		innerFirePS.enableEmission = true;

		Transform t = firePS.transform;

		// Ten bullets leave at 0.1 s intervals, so the breath lasts about one second. Each bullet
		// gets an impulse of 15 on its local y axis, aligned with the fire emitter's rotation.
		for(int i = 0; i < 10; i ++)
		{
			GameObject bulletGO = Instantiate(fireBulletPrefab, t.position, t.rotation) as GameObject;
			bulletGO.GetComponent<Rigidbody>().AddRelativeForce(0, 15,0, ForceMode.Impulse);
			yield return new WaitForSeconds(0.1f);
		}

		firePS.enableEmission = false;
		innerFirePS.enableEmission = false;

		if(sleepAfterBreath)
		{
			yield return new WaitForSeconds(timeSleeping);
			// Returns to (7,0,0), slowly after the optional sleep and quickly otherwise, mirroring
			// the approach.
			Utils.MoveTo(gameObject, new Vector3(7,0,0), 1f);
		}
		else
		{
			Utils.MoveTo(gameObject, new Vector3(7,0,0), 0.5f);
		}		
	}
}
