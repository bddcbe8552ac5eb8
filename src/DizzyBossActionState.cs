/*
 * Dizzy state that spawns a particle effect near the head and parents it to the head so it
 * follows. It shows the dizzy expression, plays a sound, and completes through the base timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class DizzyBossActionState : BossActionState
{
	public DizzyBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Dizzy;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
        // The effect starts one unit up and one unit along negative z from the head position.
        GameObject dizzyPS = Object.Instantiate(Resources.Load("Prefabs/ParticleSystems/DizzyPSPrefab") as GameObject,
                                                ownerBossScript.head.transform.position+Vector3.up+Vector3.back,
                                                ownerBossScript.transform.rotation) as GameObject;
        dizzyPS.transform.parent = ownerBossScript.head.transform;
        ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Dizzy);
        ownerBossScript.PlaySound(BossSound.Dizzy);

        // A random 2 to 3 s, drawn on each entry.
        actionTime = Random.Range(2f, 3f);
	}

	public override void LeaveState(BossActionStateID nextState)
	{
		
	}
}
