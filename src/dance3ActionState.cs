/*
 * Makes the boss do a heavier dance. On entry it taunts, sometimes plays a sound, and sets the
 * body mass to 50 after saving the old value. Every 0.6 s UpdateState either kicks a foot or lifts
 * the body and one hand. LeaveState restores the saved mass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sequence: Waves some limbs around and such.
/// </summary>
public class Dance3ActionState : BossActionState
{
	// dance again timer is in seconds
	float danceAgainTimer;
	float danceAgainTime = 0.6f;
	
	Vector3 forceLeft = new Vector3(-400, 1500, 0);
	Vector3 forceRight = new Vector3(400, 1500, 0);
	Vector3 forceUp = new Vector3(0, 70, 0);
	int modder;
	float originalBodyMass;
	
	public Dance3ActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Dance3;
		// 0.6 × 18 + 0.1 = 10.9 s, which is eighteen step intervals.
		actionTime = (danceAgainTime * 18) + 0.1f;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Taunt);
		
		originalBodyMass = ownerBossScript.body.GetComponent<Rigidbody>().mass;
		ownerBossScript.body.GetComponent<Rigidbody>().mass = 50;
		
		if(UnityEngine.Random.value < 0.4f) {
			ownerBossScript.PlaySound(BossSound.Sputter);
		}
	}
	
	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
		
		danceAgainTimer -= deltaTime;
		if(danceAgainTimer <= 0) {
			danceAgainTimer = danceAgainTime;
			// Trace of modder: 0 and 1 kick the left foot; 2 kicks the right foot; 3 lifts the
			// body and right hand (modder becomes 4); 4 and 5 kick the right foot; 6 lifts the
			// body and left hand, with modder wrapping to 0. That makes a seven-step cycle lasting
			// 4.2 s.
			if(modder < 2) {
				modder++;
				ownerBossScript.leftFoot.GetComponent<Rigidbody>().AddRelativeForce(forceLeft, ForceMode.Acceleration);
			} else if(modder % 3 == 0) {
				modder++;
				
				if(modder >= 6) {
					modder = 0;
				}
				
				// AddForce acts in world space, unlike the relative forces on the feet.
				ownerBossScript.body.GetComponent<Rigidbody>().AddForce(forceUp, ForceMode.Acceleration);
				
				if(modder == 0)
					ownerBossScript.leftHand.GetComponent<Rigidbody>().AddRelativeForce(0, 400, 0, ForceMode.Acceleration);
				else
					ownerBossScript.rightHand.GetComponent<Rigidbody>().AddRelativeForce(0, 400, 0, ForceMode.Acceleration);
			} else {
				modder++;
				
				ownerBossScript.rightFoot.GetComponent<Rigidbody>().AddRelativeForce(forceRight, ForceMode.Acceleration);
			}
		}
	}
	
	public override void LeaveState(BossActionStateID nextState)
	{
		ownerBossScript.body.GetComponent<Rigidbody>().mass = originalBodyMass;
	}
}
