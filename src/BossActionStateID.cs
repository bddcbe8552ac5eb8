/// <summary>
/// Priority is the value: BossActionMachine.PlayState replaces the current state only with a higher
/// one. The order follows the factory switch in BossActionMachine, except that Dead and then Revive
/// are last, since a kill must replace the hit reaction it follows and a revive must replace Dead.
/// </summary>
public enum BossActionStateID
{
	Idle,
	BossBattle,
	ExpressionLowPriority,
	ExpressionHighPriority,
	Dance1,
	Dance2,
	Dance3,
	WaveAndLaugh,
	Fly,
	Flap,
	Ouch,
	Disgusted,
	HitInTheNuts,
	RunAroundScreen,
	BossDefend,
	Electrocute,
	Dizzy,
	FluReaction,
	Chew,
	CreateDuplicateBoss,
	CreateTinyBoss,
	Dead,
	Revive
}
