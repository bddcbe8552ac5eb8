/*
 * Makes the boss flap both hands hard and fast, as if flying. EnterState picks an expression and a
 * sound and switches off gravity on both hands. UpdateState pushes both hands up or down in turn
 * every 0.1 s, and LeaveState switches gravity back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sequence: Waves some limbs around and such.
/// </summary>
public class FlyActionState : BossActionState
{
	float flapAgainTimer;
	float flapAgainTime = 0.1f;
	
	/// <summary>
	/// The upward push (1300) is more than twice the downward one (600), so the flapping is biased
	/// upward.
	/// </summary>
	Vector3 flapForceUp = new Vector3(0, 1300, 0);
	Vector3 flapForceDown = new Vector3(0, -600, 0);
	int modder2;
	
	public FlyActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Fly;
		// 0.1 × 20 + 0.1 = 2.1 s, which is twenty flap intervals.
		actionTime = (flapAgainTime * 20) + 0.1f;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		// 35% of the time the expression is Laugh, otherwise Puke; both branches pick from the
		// same two sounds at even odds.
		if(UnityEngine.Random.value < 0.35f) {
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Laugh);
			ownerBossScript.PlaySound((UnityEngine.Random.value < 0.5f) ? BossSound.Evily : BossSound.Wheee);
		} else {
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Puke);
			ownerBossScript.PlaySound((UnityEngine.Random.value < 0.5f) ? BossSound.Evily : BossSound.Wheee);
		}
		
		ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = false;
		ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = false;
	}
	
	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
		
		// Counts down with Time.deltaTime, not the deltaTime argument; starting at zero, the first
		// update flaps at once.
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
