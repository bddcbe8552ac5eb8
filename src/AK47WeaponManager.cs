using UnityEngine;

public class AK47WeaponManager : GunWeaponManager
{
	float timePerShots = 0.1f;
	protected override void Awake ()
	{
		base.Awake();		
		// Time per shot is fixed from this level's starting values, e.g. 0.6 s over 3 shots gives
		// 0.2 s.
		timePerShots = coolDownAutoFire[weaponLevel] / shotsPerBurst[weaponLevel];
	}		
	protected override void DoneFireBurstShots()
	{
		base.DoneFireBurstShots();
		//Changed concept of shots per burst to random shots instead of fixed few shots.
		shotsPerBurst[weaponLevel] = Random.Range(2,7);
		coolDownAutoFire[weaponLevel] = shotsPerBurst[weaponLevel] * timePerShots;
	}
}
