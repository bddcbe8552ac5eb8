/*
 * Per-boss state machine that creates each action state on first use and keeps it in a dictionary
 * by ID. Update ticks only the current state. Outside callers use PlayState, which only switches
 * to a state whose ID ranks higher in the enum's numeric order. States report their end through
 * StateCompletedHandler, which moves on to the given next state or to the current default. The
 * default starts as Idle and can be swapped with ChangeDefaultActionState.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossActionMachine : MonoBehaviour
{
	public BossScript ownerBossScript;
	/// <summary>
	/// Each state object is reused across visits, so its fields keep their values from one entry to
	/// the next.
	/// </summary>
	private Dictionary<BossActionStateID, BossActionState> bossActionStates;
	private BossActionStateID currentStateID;
	private BossActionState currentState;

	private BossActionStateID defaultActionStateID = BossActionStateID.Idle;
	
	public BossActionStateID CurrentStateID
	{
		get { return currentStateID; }
	}
	
	public BossActionState CurrentState
	{
		get { return currentState; }
	}

    public void ChangeDefaultActionState(BossActionStateID newDefaultStateID)
    {
        //check if current state is the default
        if(defaultActionStateID == currentStateID)
        {
            PlayState(newDefaultStateID);
        }

        defaultActionStateID = newDefaultStateID;
    }

    public void ResetDefaultActionState()
    {
        defaultActionStateID = BossActionStateID.Idle;
    }

	void Awake()
	{
		bossActionStates = new Dictionary<BossActionStateID, BossActionState>(Comparers.BossActionStateIDComparer);
		// The previous-state argument for this first entry is the field's default enum value.
		SwitchToState(BossActionStateID.Idle);
	}
	
	void Update()
	{
		if(currentState != null)
		{
			currentState.UpdateState(Time.deltaTime);
		}
	}
	
	//Used from external sources, allows to overwrite higher priority states
	public void PlayState(BossActionStateID stateID, Dictionary<string, object> parameters = null)
	{
		// A request is dropped unless its ID is strictly greater than the current one. So asking
		// for the state that is already running does not restart it, and lower-ranked states
		// cannot interrupt.
		if(currentStateID >= stateID)
		{
			return;
		}
		
		SwitchToState(stateID, parameters);
	}
	
	//use from state, cannot overwrite the main thread
	public void StateCompletedHandler(BossActionStateID completedState, BossActionStateID nextState = BossActionStateID.Idle)
	{
		// Idle doubles as "no explicit next state": completing with the default argument goes to
		// the current default, which may not be Idle.
		if(nextState == BossActionStateID.Idle)
		{
			// Unlike PlayState, completion ignores rank and can move to a lower ID.
			SwitchToState(defaultActionStateID);
		}
		else
		{
			SwitchToState(nextState);
		}
	}
	
	public CreateDuplicateBossActionState GetDuplicateBossState()
	{
		// Returns null until that state has been played at least once, since states are only
		// created on first switch.
		if(bossActionStates.ContainsKey(BossActionStateID.CreateDuplicateBoss))
		{
			return bossActionStates[BossActionStateID.CreateDuplicateBoss] as CreateDuplicateBossActionState;
		}
		
		return null;
	}
	
	public CreateTinyBossActionState GetTinyBossState()
	{
		if(bossActionStates.ContainsKey(BossActionStateID.CreateTinyBoss))
		{
			return bossActionStates[BossActionStateID.CreateTinyBoss] as CreateTinyBossActionState;
		}
		
		return null;
	}

	void SwitchToState(BossActionStateID newStateID, Dictionary<string, object> parameters = null)
	{
		BossActionState newState;
		
		if(bossActionStates.ContainsKey(newStateID))
		{
			newState = bossActionStates[newStateID];    
		}
		else
		{
			newState = CreateBossActionState(newStateID, ownerBossScript, this);
			bossActionStates.Add(newStateID, newState);
		}
		if(currentState != null)
		{
			// The old state is left before the new one is entered.
			currentState.LeaveState(newStateID);
		}
		
		// currentStateID still holds the old ID here, which is how EnterState receives the
		// previous state.
		newState.EnterState(currentStateID, parameters);
		
		// These are set after EnterState returns, so any switch made from inside EnterState is
		// overwritten by this one.
		currentStateID = newStateID;
		currentState = newState;
	}
	
	/// <summary>
	/// Each new state gets the boss and this machine, so it can act on the boss and report its own
	/// completion back here.
	/// </summary>
	BossActionState CreateBossActionState(BossActionStateID stateID, BossScript ownerBossScript, BossActionMachine ownerBossMachine)
	{
		switch(stateID)
		{
			case BossActionStateID.Idle:
				return new IdleBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.BossBattle:
				return new BossBattleBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Revive:
				return new ReviveBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Dead:
				return new DeadBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.ExpressionLowPriority:
				return new ExpressionLowPriorityActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.ExpressionHighPriority:
				return new ExpressionHighPriorityActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Dance1:
				return new Dance1ActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Dance2:
				return new Dance2ActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Dance3:
				return new Dance3ActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.WaveAndLaugh:
				return new WaveAndLaughActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Fly:
				return new FlyActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Flap:
				return new FlapActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Ouch:
				return new OuchBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Disgusted:
				return new DigustedBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.HitInTheNuts:
				return new HitInTheNutsActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.RunAroundScreen:
				return new RunAroundScreenState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.BossDefend:
				return new BossDefendActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Electrocute:
				return new ElectrocuteActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Dizzy:
				return new DizzyBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.FluReaction:
				return new FluReactionBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.Chew:
				return new ChewBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.CreateDuplicateBoss:
				return new CreateDuplicateBossActionState(ownerBossScript, ownerBossMachine);
			case BossActionStateID.CreateTinyBoss:
				return new CreateTinyBossActionState(ownerBossScript, ownerBossMachine);
		}
		
		return null;
	}
}
