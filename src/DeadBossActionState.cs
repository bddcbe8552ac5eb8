/*
 * Death state. On entry it shows the dead expression, loosens the limbs, plays a death sound and
 * drops 8 to 14 coins at the head. It has no timer and completes once the boss is no longer marked
 * dead. Leaving it tightens the limbs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeadBossActionState : BossActionState
{
	public DeadBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Dead;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
        ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Dead);

        ownerBossScript.MakeLimbsLoose(true);

        ownerBossScript.PlaySound(BossSound.DieAww1);

        // The int overload excludes the upper bound, giving 8 to 14.
        int numCoins = Random.Range(8, 15);
        if(ownerBossScript != null)
        {
            Singleton <StageController>.instance.DropCoins(numCoins, ownerBossScript.head.transform.position);
        }
    }
	
	public override void LeaveState(BossActionStateID nextState)
	{
        ownerBossScript.MakeLimbsLoose(false);
    }
	
	public override void UpdateState(float deltaTime)
	{
        if (!ownerBossScript.bossDead)
        {
            ownerBossMachine.StateCompletedHandler(stateID);
        }
	}
}
