/*
 * Makes the boss dance by kicking its feet sideways while flapping both hands. UpdateState runs
 * two independent countdowns: every 0.4 s one foot gets a sideways-and-up push, and every 0.2 s
 * both hands are pushed up or down in turn. Only the hands lose gravity for the length of the
 * state; the feet keep theirs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sequence: Waves some limbs around and such.
/// </summary>
public class Dance2ActionState : BossActionState
{
	// dance again timer is in seconds
	float danceAgainTimer;
	float danceAgainTime = 0.4f;
	float flapAgainTimer;
	float flapAgainTime = 0.2f;
	
	/// <summary>
	/// Applied in each foot's own frame: the x part pushes the foot sideways and the y part lifts
	/// it.
	/// </summary>
	Vector3 forceLeft = new Vector3(-900, 300, 0);
	Vector3 forceRight = new Vector3(900, 300, 0);
	Vector3 flapForceUp = new Vector3(0, 300, 0);
	Vector3 flapForceDown = new Vector3(0, -300, 0);
	int modder;
	int modder2;
	
	public Dance2ActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Dance2;
		// 0.4 × 8 + 0.1 = 3.3 s, which is eight kick intervals.
		actionTime = (danceAgainTime * 8) + 0.1f;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		// 35% of the time the expression becomes DumbDumb; otherwise it is left as it was.
		if(UnityEngine.Random.value < 0.35f) {
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.DumbDumb);
		}
		
		ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = false;
		ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = false;
	}
	
	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
		
		danceAgainTimer -= deltaTime;
		if(danceAgainTimer <= 0) {
			danceAgainTimer = danceAgainTime;
			// modder steps 0→1 and 1→2 with left-foot kicks, then 2→3 and 3→4→0 with right-foot
			// kicks. The feet therefore go left, left, right, right.
			if(modder < 2) {
				modder++;
				ownerBossScript.leftFoot.GetComponent<Rigidbody>().AddRelativeForce(forceLeft, ForceMode.Acceleration);
			} else {
				modder++;
				modder %= 4;
				ownerBossScript.rightFoot.GetComponent<Rigidbody>().AddRelativeForce(forceRight, ForceMode.Acceleration);
			}
		}
		
		// Unlike the kick timer, this one uses Time.deltaTime instead of the deltaTime argument.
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
