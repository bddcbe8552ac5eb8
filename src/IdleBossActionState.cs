/*
 * Resting state that shows the normal expression on entry. Its empty UpdateState skips the base
 * timer, so it never reports completion and lasts until another state is played.
 */
using UnityEngine;
using System.Collections.Generic;

public class IdleBossActionState : BossActionState
{
	public IdleBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Idle;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Normal);
	}
	
	public override void LeaveState(BossActionStateID nextState)
	{
		
	}
	
	public override void UpdateState(float deltaTime)
	{
		
	}
}
