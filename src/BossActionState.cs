/*
 * Base for boss action states. EnterState resets a timer, and UpdateState adds frame time to it.
 * Once the timer passes actionTime, which defaults to 0.35 s, UpdateState reports completion to
 * the owning machine. Subclasses set stateID and may override any step.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BossActionState
{
	protected BossScript ownerBossScript;
	protected BossActionMachine ownerBossMachine;
	protected BossActionStateID stateID;
	protected float actionTimer;
	protected float actionTime = 0.35f;

	public BossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine)
	{
		this.ownerBossScript = ownerBossScript;
		this.ownerBossMachine = ownerBossMachine;
	}

	public BossActionStateID ID
	{
		get { return stateID; }
	}

	public virtual void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters = null)
	{
		actionTimer = 0f;
	}

	public virtual void UpdateState(float deltaTime)
	{
		actionTimer += deltaTime;
		// The test is strictly greater, so a timer exactly equal to actionTime does not yet
		// complete.
		if(actionTimer > actionTime)
		{
			ownerBossMachine.StateCompletedHandler(stateID);
		}
	}

	public abstract void LeaveState(BossActionStateID nextState);
}
