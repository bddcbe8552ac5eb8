using UnityEngine;

/// <summary>
/// Suffix numbers pick the follow-up move; AttackLoop only has 1 to 3.
/// </summary>
public enum StickFighterAnimations
{
	None,
	
	// The number at the end of each animation is denotes the rock-paper-scissors the stick figure should follow with
	
	// Whether or not the stance uses which shield
	
	Idle_1,
	Idle_2,
	Idle_3,
	Idle_4,
	Idle_5,

	Toward_1,
	Toward_2,
	Toward_3,
	Toward_4,
	Toward_5,
	
	Away_1,
	Away_2,
	Away_3,
	Away_4,
	Away_5,
	
	AttackLoop_1,
	AttackLoop_2,
	AttackLoop_3,
	
	Drop
}
