using UnityEngine;

/// <summary>
/// Nail gun that swaps between two frames on each shot.
/// </summary>
public class NailGunWeaponManager : GunWeaponManager {
    public GameObject frame1;
    public GameObject frame2;

    public override void SelectWeapon() {
        base.SelectWeapon();
        frame1.SetActive(true);
        frame2.SetActive(false);
    }

	protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire = false) {
		WeaponScript weapon = base.FireGun(aimVector, isAutoFire);
		if (weapon != null) {
			frame1.SetActive(!frame1.activeSelf);
			// Reads frame1 after it was toggled, so exactly one frame is shown after a shot; the
			// current frame stays shown when nothing fired.
			frame2.SetActive(!frame1.activeSelf);
		} else {
			frame2.SetActive(!frame1.activeSelf);
		}
		return weapon;
	}
}
