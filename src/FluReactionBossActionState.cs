/*
 * Flu reaction state. Each entry passes a small fixed color to the skin of all six body parts.
 * With a 5% chance it then plays a puke expression, sound and particle effect for 1.6 s; otherwise
 * the state ends almost at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class FluReactionBossActionState : BossActionState
{
	private float chancePuke = 0.05f;
    private float pukeTime = 1.6f;
	public FluReactionBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.FluReaction;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
        base.EnterState(previousState, parameters);

        // The color passed has 0.014 in red and blue and zero in green and alpha, and is applied
        // again on every entry.
        ownerBossScript.head.SubtractFromSkinColor(new Color(0.014f, 0.0f, 0.014f, 0.0f));
        ownerBossScript.body.SubtractFromSkinColor(new Color(0.014f, 0.0f, 0.014f, 0.0f));
        ownerBossScript.leftFoot.SubtractFromSkinColor(new Color(0.014f, 0.0f, 0.014f, 0.0f));
        ownerBossScript.leftHand.SubtractFromSkinColor(new Color(0.014f, 0.0f, 0.014f, 0.0f));
        ownerBossScript.rightFoot.SubtractFromSkinColor(new Color(0.014f, 0.0f, 0.014f, 0.0f));
        ownerBossScript.rightHand.SubtractFromSkinColor(new Color(0.014f, 0.0f, 0.014f, 0.0f));

        if (Random.value < chancePuke)
        {
            actionTime = pukeTime;
            // PlayExpression gets the same 1.6 s as this state's timer, so both last equally long.
            ownerBossScript.PlayExpression(BossExpression.Puke, pukeTime, BossSound.Puke, true);

            // The effect spawns 0.8 units along the head's own down direction plus 0.1 units
            // toward negative z, and is parented to the head so it moves with it.
            GameObject pukePS = Object.Instantiate(Resources.Load("Boss/BossPukePS") as GameObject,
                ownerBossScript.head.transform.position + 0.1f * Vector3.back + ownerBossScript.head.transform.rotation * ((0.8f) * Vector3.down),
                ownerBossScript.head.transform.rotation) as GameObject;
            pukePS.transform.parent = ownerBossScript.head.transform;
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
