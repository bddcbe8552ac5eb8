/*
 * Dance state that may show a giggle expression (35% chance) on entry. While active, it pushes the
 * feet and body up and sideways every 0.55 s, flipping the sideways direction each time. It ends
 * by the base timer after 0.55 × 5 + 0.1 = 2.85 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dance1ActionState : BossActionState
{
	private float danceAgainTime = 0.55f;
	private float danceAgainTimer = 0;
	private float xForce = 225;
	private float upForce = 210;

	public Dance1ActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Dance1;
        actionTime = danceAgainTime * 5.0f + 0.1f; //5 dances * time per dance + some extra
    }
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		float chanceToEhehe = 0.35f;
		if(Random.value < chanceToEhehe)
		{
			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Ehehe);
		}
 	}
	
	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
		
		// danceAgainTimer starts at 0 and is not reset on entry, so the first push comes on the
		// first update. Later visits carry over leftover time and the last direction.
		danceAgainTimer -= deltaTime;
		if(danceAgainTimer <= 0)
		{
			danceAgainTimer = danceAgainTime;
			
			xForce = xForce * -1;
			
            // The feet get a third of the body's sideways push (75 against 225) but the same
            // upward 210.
            ownerBossScript.leftFoot.GetComponent<Rigidbody>().AddForce(xForce/3.0f, upForce, 0, ForceMode.Acceleration);
			ownerBossScript.rightFoot.GetComponent<Rigidbody>().AddForce(xForce/3.0f, upForce, 0, ForceMode.Acceleration);
			ownerBossScript.body.GetComponent<Rigidbody>().AddForce(xForce, upForce, 0, ForceMode.Acceleration);
		}
    }
	
	public override void LeaveState(BossActionStateID nextState)
	{
	}
}
