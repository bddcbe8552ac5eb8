/*
 * Revive state. It shows a happy expression, spawns an effect that follows the head, plays a
 * revive sound, and completes after 0.1 s. Leaving it gives the head a strong upward push.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReviveBossActionState : BossActionState
{
	public ReviveBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.ExpressionLowPriority;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);

	    actionTime = 0.1f;
        ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Happy);
        Vector3 iPosition = ownerBossScript.head.transform.position;
        // The height is absolute and chosen by device type, while z is one unit beyond the head's.
        iPosition.y = GameModel.IsIPad() ?  -3.6f : -1.27f;
        iPosition.z += 1f;
        GameObject iRobot = Object.Instantiate(Resources.Load("Boss/SpawnPS"), iPosition, Quaternion.identity) as GameObject;
               
        iRobot.GetComponent<FollowTransformScript>().SetFollowTransform(ownerBossScript.head.transform);

        AudioController.instance.PlayUISound(SoundEnum.Revive1);
    }
	
	public override void LeaveState(BossActionStateID nextState)
	{
        // Acceleration mode ignores mass, so the head gets 1500 units of upward acceleration for
        // that physics step whatever its weight.
        ownerBossScript.head.gameObject.GetComponent<Rigidbody>().AddForce(1500*Vector3.up, ForceMode.Acceleration);
    }
}
