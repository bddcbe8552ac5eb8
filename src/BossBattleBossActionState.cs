/*
 * Boss battle state that sets the battle expression on entry. Its empty UpdateState replaces the
 * base timer, so it never completes by itself and lasts until another state takes over.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossBattleBossActionState : BossActionState
{
	public BossBattleBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.BossBattle;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
        ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.BossBattle);
    }
	
	public override void LeaveState(BossActionStateID nextState)
	{
		
	}
	
	public override void UpdateState(float deltaTime)
	{
	}
}
