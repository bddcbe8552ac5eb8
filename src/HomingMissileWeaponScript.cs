/*
 * Homing missile that reports the homing-missile objective once it has existed for ten seconds
 * after initialisation.
 */
using UnityEngine;

public class HomingMissileWeaponScript : HomingWeaponScript {

	readonly float TIME_FOR_OBJECTIVE = 10f;

	public override void InitWeapon(int weaponLevel){
		base.InitWeapon(weaponLevel);
		// Unity does not run a pending Invoke on a destroyed object, so a missile gone before ten
		// seconds reports nothing.
		Invoke("CompleteObjective", TIME_FOR_OBJECTIVE);
	}

	void CompleteObjective () {
		Singleton<ObjectiveController>.instance.TryAndSetProgress(ObjectiveID.objHomingMissile, 1);
	}

}
