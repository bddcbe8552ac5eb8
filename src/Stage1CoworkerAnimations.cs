/*
 * Coworker animation states: Idle at 0, three reactions, then two throws.
 */
using UnityEngine;

public enum Stage1CoworkerAnimations
{
	Idle,
	
	Reaction1,
	Reaction2,
	Reaction3,
	
	Throw1,
	Throw2
}
