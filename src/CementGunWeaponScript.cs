/*
 * Creates no remains while the hit boss is defending or running around the screen. Otherwise it
 * creates the base remain and pins it to the hit body part with a FixedJoint, so the remain moves
 * with the boss.
 */
using UnityEngine;

public class CementGunWeaponScript : WeaponScript
{
	protected override GameObject CreateRemains(BodyPart bodyPart, Vector3 position, GameObject remainPrefab)
	{
		if (bodyPart.bossScript.bossActionMachine != null)
		{
			if (bodyPart.bossScript.bossActionMachine.CurrentStateID == BossActionStateID.BossDefend || bodyPart.bossScript.bossActionMachine.CurrentStateID == BossActionStateID.RunAroundScreen)
			{
				return null;
			}
		}
		GameObject remain = base.CreateRemains(bodyPart, position, remainPrefab);
		FixedJoint fj = remain.AddComponent<FixedJoint>() as FixedJoint;
		fj.connectedBody = bodyPart.GetComponent<Rigidbody>();
		return remain;
	}
}
