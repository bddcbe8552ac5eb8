/*
 * A successful boss hit also plays one of three impact sounds, passed to PlaySound as an array;
 * the base result is returned unchanged.
 */
using UnityEngine;

public class Stage20FallingManScript : WeaponScript
{
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		bool attacked = base.AttackBoss(bodyPart,position);
		if (attacked) {
			SoundEnum[] sounds = { SoundEnum.Impact8, SoundEnum.Impact11, SoundEnum.Impact20};
			AudioController.instance.PlaySound(sounds);
		}
		return attacked;
	}
}
