/*
 * Exposes the protected AttackBoss so a separate tip object can deal hits.
 */
using UnityEngine;

public class MagicWandMeleeWeaponScript : MeleeWeaponScript
{
	public void AttackBossExternal(BodyPart part, Vector3 position)
	{
		AttackBoss(part, position);
	}
}
