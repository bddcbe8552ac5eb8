/*
 * A gun weapon that, on a successful boss hit, also shows the boss's hit text and gives the camera
 * a small shake.
 */
using UnityEngine;

public class BLLaserGunWeaponScript : GunWeaponScript {

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        bool attackResult = base.AttackBoss(bodyPart, position);
        if (attackResult) {
            bodyPart.bossScript.ShowHitText();
            MainCameraScript.instance.shakeCamera(0.05f, 0.01f);
        }
        return attackResult;
    }
}
