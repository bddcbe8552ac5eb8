/*
 * Lower-ranked twin of the high priority expression state: it reads the same BossExpression, Sound
 * and Duration entries and ends by the base timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpressionLowPriorityActionState : BossActionState
{
	public ExpressionLowPriorityActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.ExpressionLowPriority;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		// Direct indexing means null parameters or any absent key throws. The Duration value must
		// be a boxed float, since unboxing to float rejects other numeric types.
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
