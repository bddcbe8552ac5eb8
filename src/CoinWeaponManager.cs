/*
 * Before the usual fire, sets canSingleFire to whether any living boss exists. When none is alive
 * and the prefab has a first on-boss explosion, that explosion is spawned at the touch point.
 */
using UnityEngine;

public class CoinWeaponManager : WeaponManager
{
    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
        canSingleFire = false;

		BossScript[] bosses = BossController.instance.GetAllBosses();
		if(bosses != null)
		{
            for(int i = 0; i < bosses.Length; i++)
		    {
                if(bosses[i] != null && !bosses[i].bossDead)
                {
                    canSingleFire = true;
                }
		    }
		}

		if (!canSingleFire && weaponPrefab.GetComponent<WeaponScript>().explosionPSOnBossPrefab[0] != null)
        {	
			// make explosion
			Instantiate(weaponPrefab.GetComponent<WeaponScript>().explosionPSOnBossPrefab[0], position, Quaternion.identity);
        }

        base.TouchAction(touchedObject, touchIndex, touchType, position);
    }
}
