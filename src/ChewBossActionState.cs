/*
 * Shows a chewing face and plays an eating sound for a short random time; LeaveState does nothing,
 * so nothing set here is undone on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChewBossActionState : BossActionState
{

		public ChewBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
		{
			this.stateID = BossActionStateID.Chew;
		}

		public override void EnterState (BossActionStateID previousState, Dictionary<string, object> parameters) 
		{
			base.EnterState(previousState, parameters);

			ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Chew);

			// Float Random.Range, so any value from 0.35 to 0.6.
			actionTime = Random.Range(0.35f, 0.6f);

			ownerBossScript.PlaySound(BossSound.Eating);
		}

		public override void LeaveState (BossActionStateID nextState) 
		{
		}
}
