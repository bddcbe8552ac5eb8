using UnityEngine;

public class BBGunWeaponScript : WeaponScript {
    public tk2dSprite bbSprite;
    public Color[] bbColors;

    /// <summary>
    /// Color is chosen before base init; levels above 0 may use every color.
    /// </summary>
    public override void InitWeapon(int weaponLevel) {
        // pick a random color
        if (weaponLevel > 0) {
            bbSprite.color = bbColors[Random.Range(0, bbColors.Length)];
        } else {
            // starter bbgun only uses the first half of the colors
            bbSprite.color = bbColors[Random.Range(0, bbColors.Length/2)];
        }
        base.InitWeapon(weaponLevel);
    }
}
