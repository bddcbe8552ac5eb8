/*
 * Moves a zombie with three hands out of and back into the ground on a timer, and makes it attack
 * body parts that touch it while it is up. ZombieLifeCycle sets the timing, ZombieAttackCycle
 * holds isAttacking during an attack, and GoDownSoon delays going down until an attack ends.
 */
using UnityEngine;
using System.Collections;

public class ZombieScript : MonoBehaviour 
{
	public LWFSprite zombieLWF;
	public LWFSprite[] handsLWF;
	
	public float stayUpTime = 10.0f;
	public float stayDownTime = 20.0f;
	
	private bool isUp = false;
	
	private bool isAttacking = false;
	
	private void Start()
	{
		zombieLWF.SetAnimationFrame(0);
		foreach (LWFSprite hand in handsLWF)
		{
			hand.SetAnimationFrame(0);
		}
		
		StartCoroutine("ZombieLifeCycle");
	}
	
	private void Destroy()
	{
		StopCoroutine("ZombieLifeCycle");
		StopCoroutine("ZombieAttackCycle");
		StopCoroutine("GoDownSoon");
	}
	
	private void OnTriggerEnter(Collider iCollider)
	{
		if(iCollider.tag == "BodyPart")
		{
			if(!isAttacking)
			{
				if(isUp)
				{
					StartCoroutine("ZombieAttackCycle");
				}
			}
		}
	}
	
	private IEnumerator ZombieLifeCycle()
	{
		while(true)
		{
			// With stayUpTime 10, isUp turns on 1 second after ComeUp and the zombie goes down 9
			// seconds later, 10 seconds after it began to rise.
			yield return new WaitForSeconds(stayDownTime);
			ComeUp();
			yield return new WaitForSeconds(1.0f);
			isUp = true;
			yield return new WaitForSeconds(stayUpTime-1.0f);
			if(!isAttacking)
			{
				GoDown();
			}
			else
			{
				// An attack in progress delays going down; GoDownSoon checks every 0.5 seconds
				// until isAttacking clears.
				StartCoroutine("GoDownSoon");
			}
		}
	}
	
	private IEnumerator ZombieAttackCycle()
	{
		// isAttacking stays true for 1.5 seconds in all, which blocks new attacks and any descent.
		isAttacking = true;
		Attack();
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(1.0f);
		isAttacking = false;
	}
	
	private IEnumerator GoDownSoon()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!isAttacking)
			{
				GoDown();
				break;
			}
		}
	}
	
	private void ComeUp()
	{
		zombieLWF.PlayAnimation("Start", LWFAnimationClipType.PlayOnce, 0);
		// Expects handsLWF to hold at least three sprites.
		handsLWF[0].PlayAnimation("Start1", LWFAnimationClipType.PlayOnce, 0);
		handsLWF[1].PlayAnimation("Start2", LWFAnimationClipType.PlayOnce, 0);
		handsLWF[2].PlayAnimation("Start3", LWFAnimationClipType.PlayOnce, 0);
		zombieLWF.QueueAnimation("Idle", LWFAnimationClipType.Loop, 0);
		handsLWF[0].QueueAnimation("Loop1", LWFAnimationClipType.Loop, 0);
		handsLWF[1].QueueAnimation("Loop2", LWFAnimationClipType.Loop, 0);
		handsLWF[2].QueueAnimation("Loop3", LWFAnimationClipType.Loop, 0);
	}
	
	private void GoDown()
	{
		// Cleared first so no attack can start during the end animation.
		isUp = false;
		zombieLWF.PlayAnimation("End", LWFAnimationClipType.PlayOnce, 0);
		handsLWF[0].PlayAnimation("End1", LWFAnimationClipType.PlayOnce, 0);
		handsLWF[1].PlayAnimation("End2", LWFAnimationClipType.PlayOnce, 0);
		handsLWF[2].PlayAnimation("End3", LWFAnimationClipType.PlayOnce, 0);
	}
	
	private void Attack()
	{
		zombieLWF.PlayAnimation("Attack", LWFAnimationClipType.PlayOnce, 0);
		zombieLWF.QueueAnimation("Idle", LWFAnimationClipType.Loop, 0);
	}
}
