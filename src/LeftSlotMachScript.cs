/*
 * Treats three slot machines and their players as one hit target. Each accepted hit shakes the
 * machines, lowers a shared HP pool and blocks further hits for hitCoolDown. At zero HP the pool
 * refills, a random number of coins drops and the win animations play for 3 s. Hits stay blocked
 * until StopWin returns everything to idle. Hits come from boss body parts through the trigger at
 * 1 damage, or through GotHit from LeftSlotMachHitScript.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LeftSlotMachScript : MonoBehaviour {
	enum SlotState {Idle, Win}
	public GameObject mach1;
	public GameObject mach2;
	public GameObject mach3;
	
	public LWFSprite person1;
	public LWFSprite person2;
	public LWFSprite person3;
	
	public LWFSprite machLWF1;
	public LWFSprite machLWF2;
	public LWFSprite machLWF3;
	
	private float slotsCurrentHP;
	public float slotsMaxHP = 100;
	
	public int maxReward = 15;
	public int minReward = 3;

	private bool canBeHit;
	public float hitCoolDown;
	
	void Start () {
		slotsCurrentHP = slotsMaxHP;
		canBeHit = true;
		
		machLWF1.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
		machLWF2.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
		machLWF3.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
		
		// The players hold frame 1 until their idle loops start after separate random delays of
		// 0.1 to 1 s, which keeps them out of step.
		person1.SetAnimationFrame(1);
		person1.Stop ();
		person2.SetAnimationFrame(1);
		person2.Stop();
		person3.SetAnimationFrame(1);
		person3.Stop();
		
		Invoke ("DelayIdle1", UnityEngine.Random.Range(0.1f, 1f));
		Invoke ("DelayIdle2", UnityEngine.Random.Range(0.1f, 1f));
		Invoke ("DelayIdle3", UnityEngine.Random.Range(0.1f, 1f));
	}
	
	private void DelayIdle1() {
		person1.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
	}
	
	private void DelayIdle2() {
		person2.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
	}
	
	private void DelayIdle3() {
		person3.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
	}


	void OnTriggerEnter(Collider iCollider){
		
		if(iCollider.tag == GameConstants.TAG_BODY_PART){
			GotHit(1f);
		}
	}
	
	public void GotHit(float iDamage) {
		// A hit during the cooldown or the win is ignored entirely, damage included.
		if (canBeHit) {
			StartCoroutine("Shake");
			slotsCurrentHP -= iDamage;
			canBeHit = false;
			if (slotsCurrentHP <= 0) {
				slotsCurrentHP = slotsMaxHP;
				// The integer range excludes its upper bound, so with 3 and 15 the payout is 3 to
				// 14 coins. With slotsMaxHP at 100 and 1 damage per body-part touch, the 100th
				// accepted touch wins.
				Win(UnityEngine.Random.Range(minReward, maxReward));
			} else {
				Invoke ("CanHitAgain", hitCoolDown);
			}
		}
	}
	
	private void CanHitAgain() {
		canBeHit = true;
	}
	
	/// <summary>
	/// Each pass tilts the outer machines and the middle one 0.5 degrees in opposite directions,
	/// then swaps them, holding each side for 0.1 s. Rotations are set absolutely and end at
	/// identity.
	/// </summary>
	IEnumerator Shake() { //quick shake.
		Vector3 euler = new Vector3(0, 0, 0.5f);
		Quaternion pos = Quaternion.identity;
		Quaternion neg = Quaternion.identity;

		pos.eulerAngles = euler;
		neg.eulerAngles = -euler;
		for (float timer = 0; timer <= 1; timer += 0.2f) {
			mach1.transform.rotation = pos;
			mach2.transform.rotation = neg;
			mach3.transform.rotation = pos;
			yield return new WaitForSeconds(0.1f);
			mach1.transform.rotation = neg;
			mach2.transform.rotation = pos;
			mach3.transform.rotation = neg;
			yield return new WaitForSeconds(0.1f);
		}
		
		mach1.transform.rotation = Quaternion.identity;
		mach2.transform.rotation = Quaternion.identity;
		mach3.transform.rotation = Quaternion.identity;
	}
	
	private void Win(int iCoins) {
		
		StageController.instance.DropCoins(iCoins, transform.position);
		
		machLWF1.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop, 0);
		machLWF2.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop, 0);
		machLWF3.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop, 0);
		
		person1.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop, 0);
		person2.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop, 0);
		person3.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop, 0);
		
		Invoke ("StopWin", 3f);
	}
	
	private void StopWin() {
		// The win animation plays once more before the queued idle loop takes over.
		machLWF1.PlayAnimation(SlotState.Win, LWFAnimationClipType.PlayOnce, 0);
		machLWF1.QueueAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
		machLWF2.PlayAnimation(SlotState.Win, LWFAnimationClipType.PlayOnce, 0);
		machLWF2.QueueAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
		machLWF3.PlayAnimation(SlotState.Win, LWFAnimationClipType.PlayOnce, 0);
		machLWF3.QueueAnimation(SlotState.Idle, LWFAnimationClipType.Loop, 0);
		
		Invoke ("DelayIdle1", UnityEngine.Random.Range(0.1f, 1f));
		Invoke ("DelayIdle2", UnityEngine.Random.Range(0.1f, 1f));
		Invoke ("DelayIdle3", UnityEngine.Random.Range(0.1f, 1f));

		canBeHit = true;
	}
}
