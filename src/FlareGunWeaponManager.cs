/*
 * Counts shots aimed within 10 degrees of straight up. On the eleventh such shot, it spawns
 * flareSummonObject and adds flare-gun objective progress, then fires normally.
 */
using UnityEngine;

public class FlareGunWeaponManager : GunWeaponManager {

    private GameObject taserClip;
    public GameObject flareSummonObject;

    private int timesShotIntoSky = 0;

    private bool summoned = false;

    protected override void Update()
    {
        base.Update();
    }

    protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
    {
        if (Vector3.Angle(aimVector, Vector3.up) < 10)
        {
            timesShotIntoSky++;
        }

        // The summoned flag limits the summon to once per manager.
        if (timesShotIntoSky > 10 && !summoned)
        {
            UFOWeaponScript ufohSummon = Instantiate(flareSummonObject).GetComponent<UFOWeaponScript>();
            ObjectiveController.instance.TryAndAddProgress(ObjectiveID.objFlareGun, 1);
            summoned = true;
        }

        return base.FireGun(aimVector, isAutoFire);
    }

}
