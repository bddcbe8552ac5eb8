/*
 * Disgusted state that shows the puke expression and sound, then completes through the base timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class DigustedBossActionState : BossActionState
{
	public DigustedBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Disgusted;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Puke);
        ownerBossScript.PlaySound(BossSound.Puke);

        // Drawn anew on each entry, replacing the 0.35 s default with a random 2 to 3 s.
        actionTime = Random.Range(2f, 3f);
	}
	
	public override void LeaveState(BossActionStateID nextState)
	{
		
	}
}
