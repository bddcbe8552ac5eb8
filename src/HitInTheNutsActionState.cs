/*
 * Reacts to a hit by showing a surprised expression and logging an error on entry. It lasts 0.8 s,
 * adds nothing to the base update and does no cleanup on leaving.
 */
using System.Collections.Generic;
using UnityEngine;

public class HitInTheNutsActionState : BossActionState
{
	public HitInTheNutsActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.HitInTheNuts;
		actionTime = 0.8f;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);

		ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Surprised);
		
		Debug.LogError("NUT SHOT NOT IMPLEMENTED LOL");
	}
	
	public override void UpdateState(float deltaTime)
	{
		base.UpdateState(deltaTime);
	}
	
	public override void LeaveState(BossActionStateID nextState)
	{
	}
}
