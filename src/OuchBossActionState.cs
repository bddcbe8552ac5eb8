/*
 * Hit reaction state. With a 70% chance it shows the ouch expression for a random 0.35 to 0.6 s
 * and plays one of four ouch sounds; otherwise it ends almost at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class OuchBossActionState : BossActionState
{
	public OuchBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Ouch;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		float chanceOuch = 0.70f;
		if(Random.value < chanceOuch)
		{
            //Show ouch expression
            ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Ouch);

            actionTime = Random.Range(0.35f, 0.6f);

            BossSound bossSound;
            // r falls into 0.3-wide bands for Ouch0 to Ouch2 and the last 0.1 for Ouch3. For
            // example, r = 0.45 picks Ouch1 and r = 0.95 picks Ouch3.
            float r = Random.value;
            if(r < 0.3)
            {
                bossSound = BossSound.Ouch0;
            }
            else if(r < 0.6)
            {
                bossSound = BossSound.Ouch1;
            }
            else if(r < 0.9)
            {
                bossSound = BossSound.Ouch2;
            }
            else
            {
                bossSound = BossSound.Ouch3;
            }
            ownerBossScript.PlaySound(bossSound);
        }
        else
        {
            actionTime = 0.01f; //hack to end this state
        }
    }
	
	public override void LeaveState(BossActionStateID nextState)
	{
		
	}
}
