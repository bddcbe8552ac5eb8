/*
 * Flower animation states: two resting states, Life and Death, each preceded by a transition into
 * it.
 */
using UnityEngine;

public enum Stage1FlowerAnimations
{
	DeathToLife,
	Life,
	LifeToDeath,
	Death
}
