/*
 * Cycles through five sword animations, one per attack, each with a swing sound. On a hit against
 * a live boss it pushes the hit part away, may cut the boss in half at level 1, and may spawn a
 * soul effect.
 */
using System;
using UnityEngine;

public class SamuraiSwordWeaponScript : HeldLWFWeaponScript
{
	public AudioClip[] swingSounds;

	public GameObject soulPS1;

	public GameObject soulPS2;

	public float[] chanceToSever = new float[]
	{
		0.1f,
		0.2f
	};

	private int counter = 1;

	protected override void StartAttack()
	{
		switch (this.counter)
		{
		case 1:
			this.lwfSprite.PlayAnimation(SamuraiSwordAnimation.Anim1, LWFAnimationClipType.PlayOnce, 0);
			break;
		case 2:
			this.lwfSprite.PlayAnimation(SamuraiSwordAnimation.Anim2, LWFAnimationClipType.PlayOnce, 0);
			break;
		case 3:
			this.lwfSprite.PlayAnimation(SamuraiSwordAnimation.Anim3, LWFAnimationClipType.PlayOnce, 0);
			break;
		case 4:
			this.lwfSprite.PlayAnimation(SamuraiSwordAnimation.Anim4, LWFAnimationClipType.PlayOnce, 0);
			break;
		case 5:
			this.lwfSprite.PlayAnimation(SamuraiSwordAnimation.Anim5, LWFAnimationClipType.PlayOnce, 0);
			// Reset to 0 so the increment below makes the next attack start again at Anim1.
			this.counter = 0;
			break;
		}
		this.counter++;
		AudioController.instance.PlaySound(this.swingSounds, base.gameObject, 1f);
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		bool result = base.AttackBoss(bodyPart, position);
		if (!bodyPart.bossScript.bossDead && result)
		{
			Rigidbody component = bodyPart.GetComponent<Rigidbody>();
			if (component != null)
			{
				// The velocity change is the offset from the sword to the part times 4, so a part
				// 2 units away gains a speed of 8.
				component.AddForce((component.position - base.transform.position) * 4f, ForceMode.VelocityChange);
			}
			if (this.weaponLevel == 1 && UnityEngine.Random.value < 0.1 && bodyPart.bodyPartType == BodyPartType.Body)
			{
				bodyPart.bossScript.CutInHalf(BodyPartType.Head, 5f);
			}
			// The outer check required a live boss, so this runs only if bossDead turned true
			// within this block. It then has about a 75% chance, and a 50/50 roll picks which soul
			// effect appears.
			if (bodyPart.bossScript.bossDead && UnityEngine.Random.value > 0.25f)
			{
				UnityEngine.Object.Instantiate<GameObject>((UnityEngine.Random.value <= 0.5f) ? this.soulPS2 : this.soulPS1, bodyPart.transform.position, Quaternion.identity);
			}
		}
		return result;
	}
}
