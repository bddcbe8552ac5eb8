/*
 * A glove projectile that, on hitting a body part, destroys itself, spawns stars and either shakes
 * the camera (finisher gloves, comboScreenShake set) or reports its Punch to the manager's combo.
 * An ordinary glove that hits a wall or anything else resets the combo.
 */
using System;
using UnityEngine;

public class BoxingGloveWeaponScript : WeaponScript
{
    public GameObject stars;

    public bool comboScreenShake;

    public Punch direction;

    protected BoxingGloveWeaponManagerScript weaponManager;

    public void SetWeaponManager(BoxingGloveWeaponManagerScript bgwm)
    {
        this.weaponManager = bgwm;
    }

    public virtual void InitWeapon(int weaponLevel, BoxingGloveWeaponManagerScript bgwm)
    {
        base.InitWeapon(weaponLevel);
        this.weaponManager = bgwm;
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        // The self-destroy, stars and combo report all happen before the inherited boss attack
        // runs.
        this.DestroyWeapon();
        UnityEngine.Object.Instantiate(this.stars, position, Quaternion.identity);
        if (this.comboScreenShake)
        {
            Singleton<CameraController>.instance.ShakeCamera(0.23f, 0.5f);
        }
        else
        {
            // This relies on weaponManager having been set by SetWeaponManager or InitWeapon.
            this.weaponManager.AddCombo(this.GetDirection());
        }
        return base.AttackBoss(bodyPart, position);
    }

    protected override bool CollideWall(Collider wall, Vector3 position)
    {
        if (!this.comboScreenShake)
        {
            this.weaponManager.ClearCombo();
        }
        return base.CollideWall(wall, position);
    }

    protected override bool CollideOther(Collider collider, Vector3 position)
    {
        if (!this.comboScreenShake)
        {
            this.weaponManager.ClearCombo();
        }
        return base.CollideOther(collider, position);
    }

    public Punch GetDirection()
    {
        return this.direction;
    }
}
