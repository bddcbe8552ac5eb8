/*
 * A melee weapon that, above level 0, builds a blood overlay from recent hits. Each hit raises
 * hitCount, a repeating timer lowers it every subHitTime seconds, and hitCount / hitsPerLevel
 * picks the blood sprite.
 */
using UnityEngine;

public class MacheteWeaponScript : MeleeWeaponScript
{
	private int hitCount;

	private int newBloodLevel;

	private int currentBloodLevel;

	public GameObject bloodImage;

	public int hitsPerLevel = 3;

	public int subHitTime = 3;

	private FadeScript fader;

	protected void Start()
	{
		InvokeRepeating("SubHitCount", subHitTime, subHitTime);
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		bool attacked = base.AttackBoss(bodyPart, position);
		if (attacked && weaponLevel > 0)
		{
			if (weaponLevel == 1 && (double)Random.value < 0.1 && bodyPart.bodyPartType == BodyPartType.Head)
			{
				bodyPart.bossScript.CutInHalf(BodyPartType.Head, 5f);
			}
			// With hitsPerLevel 3, the count stops at 10, so the level never passes 10 / 3 = 3.
			if (hitCount <= hitsPerLevel * 3)
			{
				hitCount++;
				UpdateBlood();
			}
			bloodImage.GetComponent<tk2dSprite>().color = Color.white;
			if (fader == null)
			{
				fader = bloodImage.AddComponent<FadeScript>();
			}
			fader.FadeObject(0.1f, 5f);
		}
		return attacked;
	}

	private void UpdateBlood()
	{
		// Level 0 changes no sprite but is still stored, so climbing back to 1 swaps the sprite
		// again.
		newBloodLevel = hitCount / hitsPerLevel;
		if (newBloodLevel == currentBloodLevel)
		{
			return;
		}
		if (newBloodLevel == 1)
		{
			Utils.ChangeSprite(bloodImage, "MacheteBlood1");
		}
		else if (newBloodLevel == 2)
		{
			Utils.ChangeSprite(bloodImage, "MacheteBlood2");
		}
		else if (newBloodLevel == 3)
		{
			Utils.ChangeSprite(bloodImage, "MacheteBlood3");
		}
		currentBloodLevel = newBloodLevel;
	}

	private void SubHitCount()
	{
		if (hitCount > 0)
		{
			hitCount--;
		}
	}
}
