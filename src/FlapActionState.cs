/*
 * Flaps both of the boss's hands up and down for a randomly chosen stretch of time. EnterState
 * picks an expression, sometimes plays a sound, and switches off gravity on both hands.
 * UpdateState then pushes both hands up or down in turn every 0.18 s. LeaveState switches gravity
 * back on, so every entry has to be followed by a leave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sequence: Waves some limbs around and such.
/// </summary>
public class FlapActionState : BossActionState
{
	/// <summary>
	/// Starts at zero, so the first update flaps at once. Neither this nor modder2 is reset on
	/// entry, so a later entry carries on from where the last one stopped.
	/// </summary>
	float flapAgainTimer;
	float flapAgainTime = 0.18f;
	
	Vector3 flapForceUp = new Vector3(0, 300, 0);
	Vector3 flapForceDown = new Vector3(0, -300, 0);
	int modder2;
	
	public FlapActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Flap;
		// Chosen once per instance, ranging from 0.18 × 8 + 0.1 = 1.54 s to 0.18 × 12 + 0.1 = 2.26
		// s.
		actionTime = (flapAgainTime * UnityEngine.Random.Range(8f, 12f)) + 0.1f;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		// 75% of the time the expression is Happy with no sound; otherwise it is DumbDumb with an
		// even pick of two sounds.
		if(UnityEngine.Random.value < 0.75f) {
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Happy);
		} else {
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.DumbDumb);
			ownerBossScript.PlaySound((UnityEngine.Random.value < 0.5f) ? BossSound.Sneaky : BossSound.HeeHee);
		}
		
		ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = false;
		ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = false;
	}
	
	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
		
		flapAgainTimer -= Time.deltaTime;
		if(flapAgainTimer <= 0) {
			if(modder2 % 2 == 0) {
				ownerBossScript.leftHand.GetComponent<Rigidbody>().AddRelativeForce(flapForceUp, ForceMode.Acceleration);
				ownerBossScript.rightHand.GetComponent<Rigidbody>().AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			} else {
				ownerBossScript.leftHand.GetComponent<Rigidbody>().AddRelativeForce(flapForceDown, ForceMode.Acceleration);
				ownerBossScript.rightHand.GetComponent<Rigidbody>().AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			}
			modder2++;
			flapAgainTimer = flapAgainTime;
		}
	}
	
	public override void LeaveState(BossActionStateID nextState)
	{
		ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = true;
		ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = true;
	}
}
