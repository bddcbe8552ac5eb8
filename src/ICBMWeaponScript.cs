/*
 * ICBM weapon whose explosions shake the main camera and always push with ForceMode.Force,
 * ignoring the force mode passed in.
 */
using UnityEngine;

public class ICBMWeaponScript : WeaponScript {
	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode = ForceMode.Impulse){
		Singleton<MainCameraScript>.instance.shakeCamera(0.8f, 0.1f);
		return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, ForceMode.Force);
	}
	

}
