/*
 * Expression state whose expression, optional sound and duration come from the parameters. It
 * completes through the base timer once that duration has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpressionHighPriorityActionState : BossActionState
{
	public ExpressionHighPriorityActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.ExpressionHighPriority;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		// The dictionary is indexed directly, so null parameters or a missing BossExpression,
		// Sound or Duration key throws. Duration must be boxed as a float exactly, or the unboxing
		// cast fails.
		BossExpression requestedExp = (BossExpression) parameters["BossExpression"];
        BossSound requestedSound = (BossSound) parameters["Sound"];

        if(requestedSound != BossSound.None)
        {
            ownerBossScript.PlaySound(requestedSound);
        }

        actionTime = (float) parameters["Duration"];
        ownerBossScript.bossLWFSprite.SetBossExpression(requestedExp);
    }
	
	public override void LeaveState(BossActionStateID nextState)
	{
		
	}
}
