/*
 * Player animation states; None is 0, so a default-initialized field holds None rather than Stand.
 */
using UnityEngine;

public enum PlayerAnimations
{
	None,
	Stand,
	Idle,
	Attack1,
	Attack2,
	Attack3,
	Attack4,
	Attack5,
	Burst,
	BurstEnd,
	ShadowStart,
	ShadowLoop,
	ShadowEnd,
	HoldPowerStand,
	HoldPowerAttack,
	Victory,
	Summon,
	HalfMonsterHP,
	HalfMonsterHPEnd,
	Prestige
}
