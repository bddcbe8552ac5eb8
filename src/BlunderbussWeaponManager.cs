/*
 * Each shot picks a random prefab from spawnableWeapons and clears the recycle queue before the
 * base gun fires.
 */
using UnityEngine;

public class BlunderbussWeaponManager : GunWeaponManager {

    public GameObject[] spawnableWeapons;

    protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire) {
        weaponPrefab = spawnableWeapons[Random.Range(0, spawnableWeapons.Length)];
        recycleQueue.Clear();
        
        return base.FireGun(aimVector, isAutoFire);
    }
}
