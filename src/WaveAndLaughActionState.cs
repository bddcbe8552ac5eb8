/*
 * Waves one randomly chosen hand up and down while the boss laughs or taunts. EnterState picks the
 * expression and sound, chooses the hand and switches off its gravity. UpdateState pushes that
 * hand up or down in turn every 0.18 s, and LeaveState restores gravity on the same hand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sequence: Waves some limbs around and such.
/// </summary>
public class WaveAndLaughActionState : BossActionState
{
	float flapAgainTimer;
	float flapAgainTime = 0.18f;
	
	Vector3 flapForceUp = new Vector3(0, 300, 0);
	Vector3 flapForceDown = new Vector3(0, -300, 0);
	int modder2;
	
	/// <summary>
	/// Set on every entry and read by LeaveState, so LeaveState depends on a prior EnterState.
	/// </summary>
	GameObject selectedHand;
	
	public WaveAndLaughActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.WaveAndLaugh;
		// 0.18 × 6 + 0.1 = 1.18 s, which is six flap intervals.
		actionTime = (flapAgainTime * 6) + 0.1f;//enough for three times
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		// 35% of the time the boss shows Taunt with Sputter; otherwise it shows Laugh with one of
		// two sounds at even odds.
		if(UnityEngine.Random.value < 0.35f) {
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Taunt);
			ownerBossScript.PlaySound(BossSound.Sputter);
		} else {
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Laugh);
			ownerBossScript.PlaySound((UnityEngine.Random.value < 0.5f) ? BossSound.HeeHee : BossSound.Wheee);
		}
		
		if(UnityEngine.Random.value < 0.5f) {
			selectedHand = ownerBossScript.leftHand.gameObject;
		} else {
			selectedHand = ownerBossScript.rightHand.gameObject;
		}
		
		selectedHand.GetComponent<Rigidbody>().useGravity = false;
	}
	
	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
		
		// Like the other flap states, this counts down with Time.deltaTime rather than the
		// deltaTime argument.
		flapAgainTimer -= Time.deltaTime;
		if(flapAgainTimer <= 0) {
			if(modder2 % 2 == 0) {
				selectedHand.GetComponent<Rigidbody>().AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			} else {
				selectedHand.GetComponent<Rigidbody>().AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			}
			modder2++;
			flapAgainTimer = flapAgainTime;
		}
	}
	
	public override void LeaveState(BossActionStateID nextState)
	{
		selectedHand.GetComponent<Rigidbody>().useGravity = true;
	}
}
