/*
 * Fires like the base gun, then ties the new taser shot's rope to this manager's ammo clip.
 */
using UnityEngine;

public class TaserWeaponManager : GunWeaponManager
{
    private GameObject taserClip;

    protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
    {
        // fire gun
        WeaponScript weaponBullet = null;
        weaponBullet = base.FireGun(aimVector, isAutoFire);

        // after it's fired, first attach the clip
        TaserWeaponScript taserWeaponScript = weaponBullet.gameObject.GetComponent<TaserWeaponScript>();
        // ammoClip is inherited; the shot's last rope piece is spring-joined to the clip's
        // Rigidbody.
        taserWeaponScript.AttachTaserClip(ammoClip);

        return weaponBullet;
    }
}
